/*
 * Document line linking a Product, a Vat and its parent Document, with quantity-tracking fields.
 * Total, SubTotal and VatAmount are computed from Quantity, PricePerUnit and the loaded Vat, not
 * stored. IsValid requires the ids and a non-negative Quantity and throws all failures together.
 */
using System.ComponentModel;
using Dralaza.Pos.Entities.Contracts;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Framework.Validation;

namespace Dralaza.Pos.Entities;

public class DocumentItem : IEntity
{
  public Guid Id { get; set; }
  public Guid ProductId { get; set; }
  public Product Product { get; set; }
  public Guid VatId { get; set; }
  public Vat Vat { get; set; }
  public double Quantity { get; set; }
  public DateTime? LastUpdated { get; set; }
  [DefaultValue(0)]
  public double LastUpdatedQuantity { get; set; }
  [DefaultValue(0)]
  public double LastQuantity { get; set; }
  public double PricePerUnit { get; set; }
  public Guid DocumentId { get; set; }
  public Document Document { get; set; }
  /// <summary>
  /// PricePerUnit is treated as VAT-inclusive: SubTotal divides Total by 1 + Vat.Level / 100, and
  /// VatAmount is the remainder. Both return 0 when PricePerUnit is 0 or Vat is not loaded.
  /// </summary>
  public double VatAmount => (PricePerUnit != 0 && Vat != null) ? Total - Total / (1 + Vat.Level / 100) : 0;
  public double SubTotal => (PricePerUnit != 0 && Vat != null) ? Total / (1 + Vat.Level / 100) : 0;
  /// <summary>
  /// Quantity 2 at PricePerUnit 6 gives 12.
  /// </summary>
  public double Total => Quantity * PricePerUnit;


  public IEntity IsValid(bool close = false)
  {
    Dictionary<string, string> errors = new Dictionary<string, string>();

    if (Id.IsNullOrEmpty()) errors.Add("id", ValidationMessage.Required());
    if (ProductId.IsNullOrEmpty()) errors.Add("productId", ValidationMessage.Required());
    if (VatId.IsNullOrEmpty()) errors.Add("vatId", ValidationMessage.Required());
    if (Quantity < 0) errors.Add("quantity", ValidationMessage.LessThan(0));
    if (DocumentId.IsNullOrEmpty()) errors.Add("documentId", ValidationMessage.Required());

    if (errors.Any()) throw new DralazaPosValidationException(errors);

    return this;
  }
}
