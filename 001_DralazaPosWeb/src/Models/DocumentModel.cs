/*
 * Holds a document header with totals, flags, items and stocks. Its validation depends on the
 * close argument: an open document passes with any values, and only closing demands a number of at
 * least 1 and a code.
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

public class DocumentModel : BaseModel
{
    public Guid Id { get; set; }
    public DateTime? Date { get; set; }
    public int Number { get; set; }
    public string Code { get; set; }
    public string Description { get; set; }
    public DateTime? LastUpdated { get; set; }
    public DocumentStatus Status { get; set; }
    public double? SubTotal { get; set; }
    public double? VatAmount { get; set; }
    public double Total { get; set; }
    public bool? DamagedFlag { get; set; }
    public bool? StaffFlag { get; set; }
    public Guid? ApprovedBy { get; set; }

    /// <summary>
    /// IsValid does not check Items or Stocks.
    /// </summary>
    public IEnumerable<DocumentItemModel> Items { get; set; }
    public IEnumerable<StockModel> Stocks { get; set; }

    public override BaseModel IsValid(bool close = false)
    {
        var errors = new Dictionary<string, string>();

        // With close false nothing is added to errors, so the method returns this without
        // throwing.
        if (close)
        {
            // Number must be at least 1 on close: Number 0 adds "number" with the LessThan(1)
            // message, and Number 1 passes.
            if (Number < 1)
            {
                errors.Add("number", ValidationMessage.LessThan(1));
            }
            if (Code.IsNullOrEmpty())
            {
                errors.Add("code", ValidationMessage.Required());
            }
            if (Code.IsLongerThan(255))
            {
                errors.Add("code", ValidationMessage.LongerThan(255));
            }
        }

        if (errors.Any())
        {
            throw new DralazaPosValidationException(errors);
        }
        return this;
    }
}
