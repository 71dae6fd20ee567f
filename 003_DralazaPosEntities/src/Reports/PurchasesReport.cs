/*
 * Holds purchase documents and sums their subtotal, VAT and total; each sum is null when Items is
 * null and 0 for an empty list.
 */
using Dralaza.Pos.Entities.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dralaza.Pos.Entities.Reports
{
    public class PurchasesReport : IEntity
    {
        public Guid Id { get; set; }

        public List<PurchasesReportItem> Items { get; set; }

        public double? TotalSubtotal => Items?.Sum(e => e.SubTotal);

        public double? TotalVatAmount => Items?.Sum(e => e.VatAmount);

        public double? Total => Items?.Sum(e => e.Total);

        public IEntity IsValid(bool close = false)
        {
            return this;
        }
    }
}
