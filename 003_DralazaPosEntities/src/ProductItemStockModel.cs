/*
 * Pairs an optional product id with a quantity, with no behaviour of its own.
 */
namespace Dralaza.Pos.Entities
{
    public class ProductItemStockModel
    {
        public Guid? ProductId { get; set; }
        public double Quantity { get; set; }
    }
}
