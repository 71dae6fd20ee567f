/*
 * Records an expense tied to an employee clock-in entry, with a date, an item, an optional
 * quantity, an amount and a description, and validates its two ids.
 */
namespace Dralaza.Pos.Entities;

public class WaiterExpense : IEntity
{
    public Guid Id { get; set; }

    public Guid EmployeeClockinId { get; set; }

    public EmployeeClockTime? EmployeeClockin { get; set; }

    public DateTime Date { get; set; }

    public string? Item { get; set; }

    public double? Quantity { get; set; }

    public double Amount { get; set; }

    public string? Description { get; set; }

    public IEntity IsValid(bool close = false)
    {
        var errors = new Dictionary<string, string>();

        if (Id.IsNullOrEmpty())
        {
            errors.Add(nameof(Id), ValidationMessage.Required());
        }

        // The clock-in link is required, so an expense fails without an EmployeeClockinId; Amount
        // and Quantity are not checked.
        if (EmployeeClockinId.IsNullOrEmpty())
        {
            errors.Add(nameof(EmployeeClockinId), ValidationMessage.Required());
        }

        if (errors.Count > 0)
        {
            throw new DralazaPosValidationException(errors);
        }

        return this;
    }
}
