/*
 * One product's total and quantity for an hour label, with its unit.
 */
namespace Dralaza.Pos.Entities
{
    public class ProductHourlySalesGraphValues
    {
        public string productName { get; set; }
        public double? Total { get; set; }
        public double? Quantity { get; set; }
        public string Hour { get; set; }
        public string Unit { get; set; }
    }
}
