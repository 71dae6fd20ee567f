/*
 * Sales document header with its Items, related Stock rows, status, optional Bank, and fiscal and
 * flag fields. Total is derived from SubTotal and VatAmount rather than stored. IsValid always
 * requires Id, and when close is true it also requires a Number of at least 1 and a Code of at
 * most 255 characters. All failures are thrown together.
 */
using Dralaza.Pos.Entities.Contracts;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Framework.Validation;

namespace Dralaza.Pos.Entities;

public class Document : IEntity
{
  public Guid Id { get; set; }
  public DateTime? Date { get; set; }
  public DateTime? LastUpdated {get;set;}
  public int Number { get; set; }
  public string Code { get; set; }
  public string Description { get; set; }
  public DocumentStatus Status { get; set; }
  public double? SubTotal { get; set; }
  public double? VatAmount { get; set; }
  /// <summary>
  /// Returns SubTotal + VatAmount, so 100 + 20 gives 120. It returns 0 when either part is null, so
  /// a document without computed totals reads as zero.
  /// </summary>
  public double Total
  {
    get
    {
      if (SubTotal.HasValue && VatAmount.HasValue)
        return SubTotal.Value + VatAmount.Value;
      else return 0;
    }
  }
  public string IntegrationResponseId { get; set; }
  public Guid? ClId { get; set; }
  public string FiscalId { get; set; }
  public bool? DamagedFlag { get; set; }
  public bool? StaffFlag { get; set; }
  public DateTime? SalesDay { get; set; }
  public string DeviceId { get; set; }
  public Guid? BankId { get; set; }
  public Bank Bank { get; set; }

  public IEnumerable<DocumentItem> Items { get; set; }

  public IEnumerable<Stock> Stocks { get; set; }

  public IEntity IsValid(bool close = false)
  {
    Dictionary<string, string> errors = new Dictionary<string, string>();

    if (Id.IsNullOrEmpty()) errors.Add("id", ValidationMessage.Required());
    // Number and Code are checked only when closing, so an open document can still have Number 0
    // and no Code.
    if (close)
    {
      if (Number < 1) errors.Add("number", ValidationMessage.LessThan(1));
      if (Code.IsNullOrEmpty()) errors.Add("code", ValidationMessage.Required());
      if (Code.IsLongerThan(255)) errors.Add("code", ValidationMessage.LongerThan(255));
    }

    if (errors.Any()) throw new DralazaPosValidationException(errors);

    return this;
  }
}
