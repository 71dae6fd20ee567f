/*
 * Wraps one nullable stock quantity as a result shape.
 */
namespace Dralaza.Pos.Entities
{
    public class ProductStock
    {
        public double? Quantity { get; set; }
    }
}
