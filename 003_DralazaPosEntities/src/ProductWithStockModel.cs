/*
 * A flat row that combines a product's identity and codes with several stock figures, its unit,
 * purchase and sell prices, and their differences, plus reset type and employee. It has no logic,
 * so every figure, derived ones included, is filled by whoever builds the row.
 */
namespace Dralaza.Pos.Entities
{
    public class ProductWithStockModel
    {
        public Guid? StockChangeItemId { get; set; }
        public Guid Id { get; set; }
        public string Name { get; set; }
        public double? Stock { get; set; }
        public double? OtherSumStock { get; set; }
        public double? LastStock { get; set; }
        public string Unit { get; set; }
        public double? PurchasePrice { get; set; }
        public double? SellPrice { get; set; }
        /// <summary>
        /// Kept as a string rather than a date, so it carries whatever text the producer wrote.
        /// </summary>
        public string LastStockReset { get; set; }
        public double? Difference { get; set; }
        public double? SellPriceDifference { get; set; }
        public double? PurchasePriceDifference { get; set; }
        public string ResetType { get; set; }
        public Guid? EmployeeId { get; set; }
        public double? Doser { get; set; }
        public string? InnerCode { get; set; }
        public string? Barcode { get; set; }
    }
}
