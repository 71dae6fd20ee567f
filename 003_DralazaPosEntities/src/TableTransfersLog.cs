/*
 * Has the same fields and validation as TableTransfer: the from and to employee and table, the
 * sales order, a date and a reason, each id paired with its navigation property.
 */
namespace Dralaza.Pos.Entities;

public class TableTransfersLog : IEntity
{
    public Guid Id { get; set; }

    public Guid FromEmployeeId { get; set; }
    public Employee? FromEmployee { get; set; }

    public Guid ToEmployeeId { get; set; }
    public Employee? ToEmployee { get; set; }

    public Guid FromTableId { get; set; }
    public Table? FromTable { get; set; }

    public Guid ToTableId { get; set; }
    public Table? ToTable { get; set; }

    public Guid SalesOrderId { get; set; }
    public SalesOrder? SalesOrder { get; set; }

    public DateTime Date { get; set; }
    
    public string? Reason { get; set; }

    /// <summary>
    /// Throws DralazaPosValidationException with the Id error when Id is empty; otherwise it
    /// returns the same instance.
    /// </summary>
    public IEntity IsValid(bool close = false)
    {
        var errors = new Dictionary<string, string>();

        if (Id.IsNullOrEmpty())
        {
            errors.Add(nameof(Id), ValidationMessage.Required());
        }

        if (errors.Count > 0)
        {
            throw new DralazaPosValidationException(errors);
        }

        return this;
    }
}
