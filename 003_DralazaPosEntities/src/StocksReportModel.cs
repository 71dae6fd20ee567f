/*
 * Holds one stock report row for a product, with quantity, purchase and sell prices, and its last
 * stock movement.
 */
using System;

namespace Dralaza.Pos.Entities
{
    public class StocksReportModel
    {
        public string ProductName { get; set; }
        public string ProductInnerCode { get; set; }
        public string Unit { get; set; }
        public double Quantity { get; set; }
        public double? PurchasePrice { get; set; }
        public DateTime? LastStockMovementDate { get; set; }
        public double LastStockMovementQuantity { get; set; }
        /// <summary>
        /// Values the stock at sell price as Quantity times Price. For example, 12 × 3.5 = 42, and
        /// PurchasePrice plays no part.
        /// </summary>
        public double SellPriceTotal
        {
            get
            {
                return this.Quantity * this.Price;
            }
        }
        public DateTime? Date { get; set; }
        public double Price { get; set; }
    }

}
