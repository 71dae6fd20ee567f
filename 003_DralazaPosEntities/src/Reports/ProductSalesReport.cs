/*
 * Collects product sales lines and sums their quantity, per-unit subtotal and total.
 */
using Dralaza.Pos.Entities.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dralaza.Pos.Entities.Reports
{
    public class ProductSalesReport : IEntity
    {
        public Guid Id { get; set; }

        public List<ProductSalesReportItem> Items { get; set; }

        /// <summary>
        /// Every total here skips lines flagged IsComboItem; it is null when Items is null and 0
        /// when no non-combo lines remain.
        /// </summary>
        public double? TotalQuantity => Items?.Where(e => !e.IsComboItem).Sum(e => e.Quantity);

        public double? TotalSubtotalPerUnit => Items?.Where(e => !e.IsComboItem).Sum(e => e.SubtotalPerUnit);

        public double? Total => Items?.Where(e => !e.IsComboItem).ToList().Sum(e => e.Total);

        public IEntity IsValid(bool close = false)
        {
            return this;
        }
    }
}
