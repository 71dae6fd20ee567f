/*
 * Product option inside a combo: id, name, price, category, VAT and combo flags.
 */
namespace Dralaza.Pos.Entities;

public class ComboItemsFetchModel
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public double Price { get; set; }
    public Guid? CategoryId { get; set; }
    public Guid? VatId { get; set; }
    public bool IsCombo { get; set; }
    public bool IsMultiCombo { get; set; }
}
