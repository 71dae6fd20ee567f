/*
 * Defines a stock report as a list of per-product rows. Each row gives the current quantity, the
 * product's category, and the date and quantity of its latest stock movement.
 */
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Web.Models.Reports
{
    public class StockReportItemModel
    {
        public Guid ProductId { get; set; }
        public string Product { get; set; }
        public Guid ProductCategoryId { get; set; }
        public string ProductCategory { get; set; }
        public double Quantity { get; set; }
        /// <summary>
        /// This is nullable, so a row can have no last movement date, while
        /// LastStockMovementQuantity always holds a number.
        /// </summary>
        public DateTime? LastStockMovementDate { get; set; }
        public double LastStockMovementQuantity { get; set; }
    }

    public class StockReportModel
    {
        public Guid Id { get; set; }
        public List<StockReportItemModel> Items { get; set; }
    }
}
