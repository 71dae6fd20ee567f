/*
 * Records an employee's clock-in and optional clock-out time, together with the cash, bank,
 * delivery and other amounts for that period. The only validation is that Pin is not null; every
 * amount may be null and none is range-checked.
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

public class EmployeeClockTimeModel : BaseModel
{
    public Guid Id { get; set; }
    public Guid EmployeeId { get; set; }
    public EmployeeModel Employee { get; set; }
    public ClockTimeType ClockTimeType { get; set; }
    public DateTime ClockInTime { get; set; }
    /// <summary>
    /// A null ClockOutTime marks a record with no clock-out set yet.
    /// </summary>
    public DateTime? ClockOutTime { get; set; }
    public string Pin { get; set; }
    public double? SalesAmount { get; set; }
    public double? StartingAmount { get; set; }
    public double? FreeAmount { get; set; }
    public double? BankAmount { get; set; }
    public double? HandoverAmount { get; set; }
    public double? Expenses { get; set; }
    public double? Damages { get; set; }
    public bool Status { get; set; }
    public string Description { get; set; }
    public double? PayseraAmount { get; set; }
    public double? SwintoAmount { get; set; }
    public double? DeliveryAmount { get; set; }
    public double? DuePaymentAmount { get; set; }
    public double? EmployeeTip { get; set; }
    public double? ServiceFee { get; set; }
    public Guid? UserId { get; set; }
    public User User { get; set; }

    /// <summary>
    /// The close flag has no effect on clock time records.
    /// </summary>
    public override BaseModel IsValid(bool close = false)
    {
        var errors = new Dictionary<string, string>();

        // Only null fails, so an empty string Pin passes, because the test is == null rather than
        // IsNullOrEmpty; the error key is "Pin".
        if (Pin == null)
        {
            errors.Add(nameof(Pin), ValidationMessage.Required());
        }

        if (errors.Any())
        {
            throw new DralazaPosValidationException(errors);
        }
        return this;
    }
}
