/*
 * A product's stock row: product and category ids and names, quantity, and the date and quantity
 * of its last stock movement.
 */
using System;

namespace Dralaza.Pos.Entities.Reports
{
    public class StockReportItem
    {
        public Guid ProductId { get; set; }

        public string Product { get; set; }

        public Guid ProductCategoryId { get; set; }

        public string ProductCategory { get; set; }

        public double Quantity { get; set; }

        /// <summary>
        /// Null when no movement date is set.
        /// </summary>
        public DateTime? LastStockMovementDate { get; set; }

        public double LastStockMovementQuantity { get; set; }
    }
}
