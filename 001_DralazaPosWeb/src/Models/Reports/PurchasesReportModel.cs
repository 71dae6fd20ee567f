/*
 * Wraps the purchase documents of a report and computes subtotal, VAT and grand total by summing
 * the documents each time a total is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dralaza.Pos.Web.Models.Reports
{
    public class PurchasesReportModel
    {
        public Guid Id { get; set; }
        public List<PurchasesReportItemModel> Items { get; set; }

        public double? TotalSubtotal
        {
            get
            {
                // Null Items gives null rather than 0, while an empty list sums to 0; amounts are
                // taken as stored on each document.
                return Items?.Sum(e => e.SubTotal);
            }
        }
        public double? TotalVatAmount
        {
            get
            {
                return Items?.Sum(e => e.VatAmount);
            }
        }
        public double? Total
        {
            get
            {
                return Items?.Sum(e => e.Total);
            }
        }
    }
}
