/*
 * Document line tied to a combo parent, with print state, IndexNumber and the quantity-tracking
 * fields (LastQuantity, LastUpdatedQuantity, ItemLastUpdated) that DocumentItem also carries.
 * Every id here, including ComboParentId, is a non-nullable Guid.
 */
namespace Dralaza.Pos.Entities;

public class ComboParentItemsFetchModel
{
    public Guid Id { get; set; }
    public Guid DocumentId { get; set; }
    public string Name { get; set; }

    public double PricePerUnit { get; set; }
    public double Quantity { get; set; }

    public string Description { get; set; }

    public Guid ProductId { get; set; }

    public Guid VatId { get; set; }

    public bool IsComboItem { get; set; }

    public Guid ComboParentId { get; set; }
    
    public bool IsPrinted { get; set; }
    
    public double IndexNumber { get; set; }

    public double LastQuantity { get; set; }

    public DateTime? ItemLastUpdated { get; set; }

    public double LastUpdatedQuantity { get; set; }
}
