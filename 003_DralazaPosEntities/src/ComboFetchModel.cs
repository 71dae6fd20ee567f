/*
 * Combo item whose product options are nested in Products, carrying the same item fields as
 * ComboFetchFlatModel.
 */
namespace Dralaza.Pos.Entities;

public class ComboFetchModel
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
    public bool? LockQuantity { get; set; }
    /// <summary>
    /// ComboItemsFetchModel has non-nullable Id, Price, IsCombo and IsMultiCombo, unlike the flat
    /// row's nullable columns.
    /// </summary>
    public List<ComboItemsFetchModel> Products { get; set; }
}
