/*
 * Holds an employee's personal data, linked user, image, limits and permission flags. IsValid
 * requires a UserId and a Name and limits the other free-text fields to 255 characters. It
 * collects all failures and throws them together, keyed by property name through nameof.
 */
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Framework.Validation;
using Dralaza.Pos.Web.Models.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dralaza.Pos.Web.Models;

public class EmployeeModel : BaseModel
{
    public Guid Id { get; set; }
    public Guid UserId { get; set; }
    public UserModel User { get; set; }
    public string Name { get; set; }
    public string Address { get; set; }
    public string PersonalNumber { get; set; }
    public string Telephone { get; set; }
    public string Email { get; set; }
    public string EmployeeImage { get; set; }
    public bool Active { get; set; }
    public bool Deleted { get; set; }
    /// <summary>
    /// FoodLimit is nullable and has no validation rule, so a null or negative limit passes.
    /// </summary>
    public double? FoodLimit { get; set; }
    /// <summary>
    /// CanCashOut and the permission flags that follow are plain booleans with no validation.
    /// </summary>
    public bool CanCashOut { get; set; }
    public bool FreeTablePermission { get; set; }
    public Guid? EmployeeTablePlanId { get; set; }
    /// <summary>
    /// ApiCode and ApiToken have neither a length rule nor a presence rule, unlike the other
    /// strings.
    /// </summary>
    public string ApiCode { get; set; }
    public string ApiToken { get; set; }
    public bool DuePaymentPermission { get; set; }
    public bool DeleteOrderPermission { get; set; }
    public bool ReservationsPermission { get; set; }
    public bool LiveTickerAllOrders { get; set; }

    /// <summary>
    /// The close flag has no effect for employees.
    /// </summary>
    public override BaseModel IsValid(bool close = false)
    {
        var errors = new Dictionary<string, string>();

        if (UserId.IsNullOrEmpty())
        {
            errors.Add(nameof(UserId), ValidationMessage.Required());
        }

        if (Name.IsNullOrEmpty())
        {
            errors.Add(nameof(Name), ValidationMessage.Required());
        }

        if (Name.IsLongerThan(255))
        {
            errors.Add(nameof(Name), ValidationMessage.LongerThan(255));
        }

        // PersonalNumber, Address, Telephone, Email and EmployeeImage are optional, and each one
        // adds an error only through the length check.
        if (PersonalNumber.IsLongerThan(255))
        {
            errors.Add(nameof(PersonalNumber), ValidationMessage.LongerThan(255));
        }
        if (Address.IsLongerThan(255))
        {
            errors.Add(nameof(Address), ValidationMessage.LongerThan(255));
        }
        if (Telephone.IsLongerThan(255))
        {
            errors.Add(nameof(Telephone), ValidationMessage.LongerThan(255));
        }
        if (Email.IsLongerThan(255))
        {
            errors.Add(nameof(Email), ValidationMessage.LongerThan(255));
        }
        if (EmployeeImage.IsLongerThan(255))
        {
            errors.Add(nameof(EmployeeImage), ValidationMessage.LongerThan(255));
        }

        if (errors.Any())
        {
            throw new DralazaPosValidationException(errors);
        }
        return this;
    }
}
