/*
 * Row shape of name, quantity and price; each is nullable, so absent values stay null.
 */
namespace Dralaza.Pos.Entities
{
    public class ProductPurchaseReportModel
    {
        public string? ProductName { get; set; }
        public double? Quantity { get; set; }
        public double? Price { get; set; }
    }
}
