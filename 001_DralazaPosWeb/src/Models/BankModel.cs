/*
 * Carries a bank's name, code, logo, active state and optional country, and validates only the
 * length of Name and Code against a limit of 255.
 */
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Framework.Validation;
using Dralaza.Pos.Web.Models.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;
using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Web.Models;

public class BankModel : BaseModel
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string Code { get; set; }
    public string Logo { get; set; }
    public bool Active { get; set; }
    public Guid? CountryId { get; set; }
    public Country Country { get; set; }

    /// <summary>
    /// No rule requires Name or Code; only their length is limited. Error keys come from nameof, so
    /// they read "Name" and "Code".
    /// </summary>
    public override BaseModel IsValid(bool close = false)
    {
        var errors = new Dictionary<string, string>();

        if (Name.IsLongerThan(255))
        {
            errors.Add(nameof(Name), ValidationMessage.LongerThan(255));
        }
        if (Code.IsLongerThan(255))
        {
            errors.Add(nameof(Code), ValidationMessage.LongerThan(255));
        }

        if (errors.Any())
        {
            throw new DralazaPosValidationException(errors);
        }
        return this;
    }
}
