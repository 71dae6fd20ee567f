/*
 * Employee profile tied to a User through UserId, with contact details, a food limit, per-feature
 * permission flags and API credentials. IsValid requires Id, UserId and Name. It caps Name,
 * Address, Telephone, Email and EmployeeImage at 255 characters, and throws all failures together.
 * PersonalNumber, ApiCode and ApiToken are not checked.
 */
using Dralaza.Pos.Entities.Contracts;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Framework.Validation;
using System.ComponentModel;

namespace Dralaza.Pos.Entities;

public class Employee : IEntity
{
  public Guid Id { get; set; }
  public Guid UserId { get; set; }
  public User User { get; set; }
  public string Name { get; set; }
  public string Address { get; set; }
  public string PersonalNumber { get; set; }
  public string Telephone { get; set; }
  public string Email { get; set; }
  public string EmployeeImage { get; set; }
  public bool Active { get; set; }
  /// <summary>
  /// Deleted is a separate flag from Active, and validation checks neither.
  /// </summary>
  public bool Deleted { get; set; }
  public double? FoodLimit { get; set; }
  public bool CanCashOut { get; set; }
  /// <summary>
  /// DefaultValue is only metadata: a new Employee still starts with FreeTablePermission false
  /// unless code that reads the attribute applies it.
  /// </summary>
  [DefaultValue(true)]
  public bool FreeTablePermission { get; set; }
  public Guid? EmployeeTablePlanId { get; set; }
  public string ApiCode { get; set; }
  public string ApiToken { get; set; }
  public bool DuePaymentPermission { get; set; }
  public bool DeleteOrderPermission { get; set; }
  public bool ReservationsPermission { get; set; }
  public bool LiveTickerAllOrders { get; set; }

  public IEntity IsValid(bool close = false)
  {
    Dictionary<string, string> errors = new Dictionary<string, string>();

    if (Id.IsNullOrEmpty()) errors.Add("Id", ValidationMessage.Required());
    if (UserId.IsNullOrEmpty()) errors.Add("UserId", ValidationMessage.Required());
    if (Name.IsNullOrEmpty()) errors.Add("Name", ValidationMessage.Required());
    if (Name.IsLongerThan(255)) errors.Add("Name", ValidationMessage.LongerThan(255));
    if (Address.IsLongerThan(255)) errors.Add("Address", ValidationMessage.LongerThan(255));
    if (Telephone.IsLongerThan(255)) errors.Add("Telephone", ValidationMessage.LongerThan(255));
    if (Email.IsLongerThan(255)) errors.Add("Email", ValidationMessage.LongerThan(255));
    if (EmployeeImage.IsLongerThan(255)) errors.Add("EmployeeImage", ValidationMessage.LongerThan(255));

    if (errors.Any()) throw new DralazaPosValidationException(errors);

    return this;
  }
}
