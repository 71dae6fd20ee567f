/*
 * Holds one chart point: a product name, its unit and a nullable quantity.
 */
namespace Dralaza.Pos.Entities
{
    public class StockGraphModel
    {
        public double? Quantity { get; set; }
        public string ProductName { get; set; }
        public string Unit { get; set; }
    }
}
