/*
 * Links a menu to a product and rejects the link when either id is missing.
 */
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Framework.Validation;
using Dralaza.Pos.Web.Models.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dralaza.Pos.Web.Models;

public class MenuItemModel : BaseModel
{
    public Guid Id { get; set; }
    public Guid MenuId { get; set; }
    /// <summary>
    /// The AutoMapper profile ignores Menu when mapping from a MenuItem, so this property stays
    /// unset after that map.
    /// </summary>
    public MenuModel Menu { get; set; }
    public Guid ProductId { get; set; }
    public ProductModel Product { get; set; }

    public override BaseModel IsValid(bool close = false)
    {
        var errors = new Dictionary<string, string>();

        // Both ids are checked before throwing, so a model missing both reports "MenuId" and
        // "ProductId" together.
        if (MenuId.IsNullOrEmpty())
        {
            errors.Add(nameof(MenuId), ValidationMessage.Required());
        }
        if (ProductId.IsNullOrEmpty())
        {
            errors.Add(nameof(ProductId), ValidationMessage.Required());
        }

        if (errors.Any())
        {
            throw new DralazaPosValidationException(errors);
        }
        return this;
    }
}
