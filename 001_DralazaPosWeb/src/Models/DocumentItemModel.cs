/*
 * Describes one line of a document: a product, its VAT rate, quantity, price and amount fields.
 * Validation checks only the links and the sign of the quantity, so the price, VAT amount and
 * totals are taken as given.
 */
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Framework.Validation;
using Dralaza.Pos.Web.Models.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dralaza.Pos.Web.Models;

public class DocumentItemModel : BaseModel
{
    public Guid Id { get; set; }
    public Guid ProductId { get; set; }
    public Product Product { get; set; }
    public Guid VatId { get; set; }
    public Vat Vat { get; set; }
    public double Quantity { get; set; }
    public DateTime? LastUpdated { get; set; }
    public double LastUpdatedQuantity { get; set; }
    public double LastQuantity { get; set; }
    public double PricePerUnit { get; set; }
    public Guid DocumentId { get; set; }
    public Document Document { get; set; }
    public double VatAmount { get; set; }
    public double SubTotal { get; set; }
    public double Total { get; set; }

    /// <summary>
    /// The close flag plays no part here, and every failing rule is collected before one
    /// DralazaPosValidationException is thrown.
    /// </summary>
    public override BaseModel IsValid(bool close = false)
    {
        var errors = new Dictionary<string, string>();

        if (ProductId.IsNullOrEmpty())
        {
            errors.Add("productId", ValidationMessage.Required());
        }
        if (VatId.IsNullOrEmpty())
        {
            errors.Add("vatId", ValidationMessage.Required());
        }

        // Only negative quantities fail, so zero is allowed: Quantity -1 adds "quantity", while
        // Quantity 0 or 2.5 passes.
        if (Quantity < 0)
        {
            errors.Add("quantity", ValidationMessage.LessThan(0));
        }
        if (DocumentId.IsNullOrEmpty())
        {
            errors.Add("documentId", ValidationMessage.Required());
        }

        if (errors.Any())
        {
            throw new DralazaPosValidationException(errors);
        }
        return this;
    }
}
