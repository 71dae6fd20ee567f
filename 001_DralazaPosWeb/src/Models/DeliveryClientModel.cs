/*
 * Holds a delivery customer's name, address, telephone and extra request. The model is rejected
 * unless Name and Address are both present and within the 255 limit.
 */
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Framework.Validation;
using Dralaza.Pos.Web.Models.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dralaza.Pos.Web.Models;

public class DeliveryClientModel : BaseModel
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string Address { get; set; }
    public string Telephone { get; set; }
    public string AdditionalRequest { get; set; }

    /// <summary>
    /// Telephone and AdditionalRequest have no rules. All failures are collected first and then
    /// thrown together, under the keys "Name" and "Address".
    /// </summary>
    public override BaseModel IsValid(bool close = false)
    {
        var errors = new Dictionary<string, string>();

        if (Name.IsNullOrEmpty())
        {
            errors.Add(nameof(Name), ValidationMessage.Required());
        }
        if (Name.IsLongerThan(255))
        {
            errors.Add(nameof(Name), ValidationMessage.LongerThan(255));
        }

        // Address is checked the same way as Name, so a missing address fails even when the name
        // is fine.
        if (Address.IsNullOrEmpty())
        {
            errors.Add(nameof(Address), ValidationMessage.Required());
        }
        if (Address.IsLongerThan(255))
        {
            errors.Add(nameof(Address), ValidationMessage.LongerThan(255));
        }

        if (errors.Any())
        {
            throw new DralazaPosValidationException(errors);
        }
        return this;
    }
}
