namespace Dralaza.Pos.Entities;

/// <summary>
/// A combo item together with the products that can fill it.
/// </summary>
public class DynamicCombo
{
    public ProductItem ProductItem { get; set; }
    public IEnumerable<Product> Products { get; set; }
}
