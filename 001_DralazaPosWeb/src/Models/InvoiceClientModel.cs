/*
 * Holds an invoice client's fiscal, registration and contact details, plus a MultipleOrders flag
 * and a list of order ids.
 */
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Framework.Validation;
using Dralaza.Pos.Web.Models.Contracts;
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Web.Models;

public class InvoiceClientModel : BaseModel
{
    public Guid Id { get; set; }

    public string FiscalNumber { get; set; }
    public string BusinessNumber { get; set; }
    public string RegisterNumber { get; set; }
    public string Name { get; set; }
    public string Address { get; set; }
    public string City { get; set; }
    public string ContactPerson { get; set; }
    public string Telephone { get; set; }
    public string Email { get; set; }
    public string Website { get; set; }
    public string Type { get; set; }
    public bool MultipleOrders { get; set; }
    public List<Guid> MultipleOrdersIds { get; set; }

    /// <summary>
    /// No rule is applied: IsValid returns this for any field values, so it never throws and even
    /// an empty model passes.
    /// </summary>
    public override BaseModel IsValid(bool close = false)
    {
        var errors = new Dictionary<string, string>();

        return this;
    }
}
