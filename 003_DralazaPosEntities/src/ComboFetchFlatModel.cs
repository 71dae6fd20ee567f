/*
 * One flat row of combo data: the combo item's fields (quantity, combo price, category ordering,
 * preselection, quantity lock) side by side with one product's columns. Every product column is
 * nullable, so a row can carry item data with no product. ComboFetchModel holds the same item
 * fields with the products nested in a list instead.
 */
namespace Dralaza.Pos.Entities;

public class ComboFetchFlatModel
{
    public Guid ProductItemId { get; set; }
    public Guid? ProductId { get; set; }
    public double Quantity { get; set; }
    public double ComboPrice { get; set; }

    public bool IsDynamicCombo { get; set; }
    public Guid? ParentProductId { get; set; }
    public string ItemProductName { get; set; }

    public Guid ItemProductVatId { get; set; }
    public string CategoryName { get; set; }
    public int CategoryOrder { get; set; }
    public int? ProductItemOrder { get; set; }
    public double? PreselectedQuantity { get; set; }
    public Guid? PreselectedProductId { get; set; }
    public Guid? Id { get; set; }
    public string Name { get; set; }
    public double? Price { get; set; }
    public Guid? CategoryId { get; set; }
    public Guid? VatId { get; set; }
    public bool? IsCombo { get; set; }
    public bool? IsMultiCombo { get; set; }
    public bool? LockQuantity { get; set; }
}
