/*
 * Defines a Display device record and DisplayScreenOrderItem, a flat order-line row for display
 * screens that links document, document item, product, table and employee. Display.IsValid
 * performs no checks and returns the instance, so any Display passes.
 */
using Dralaza.Pos.Entities.Contracts;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Framework.Validation;

namespace Dralaza.Pos.Entities;

public class Display : IEntity
{
  public Guid Id { get; set; }
  public String Name { get; set; }
  public string DeviceId { get; set; }

  public IEntity IsValid(bool close = false)
  {
    Dictionary<string, string> errors = new Dictionary<string, string>();

    return this;
  }
}

/// <summary>
/// Beside the order-line data, it carries screen-side state: Status, IndexNumber, the source device
/// id, and whether and when the line was consolidated.
/// </summary>
public class DisplayScreenOrderItem
{
    public Guid Id { get; set; }
    public Guid DocumentId { get; set; }
    public Guid DocumentItemId { get; set; }
    public Guid ProductId { get; set; }
    /// <summary>
    /// ParentId, ComboParentId and TableId may be null, while the document, item, product and
    /// employee ids are required Guids.
    /// </summary>
    public Guid? ParentId { get; set; }
    public Guid? ComboParentId { get; set; }
    public Guid? TableId { get; set; }
    public Guid EmployeeId { get; set; }
    public string Code { get; set; }
    public DateTime Date { get; set; }
    public double Quantity { get; set; }
    public string Comment { get; set; }
    public bool IsStaff { get; set; }
    public double PropotionQuantity { get; set; }
    public DeliveryType DeliveryType { get; set; }
    public DateTime UpdatedDate { get; set; }
    public string SourceDeviceId { get; set; }
    public DisplayScreenOrderItemStatus Status { get; set; }
    public double IndexNumber { get; set; }
    public bool Consolidated { get; set; }
    /// <summary>
    /// ConsolidatedTime is nullable, so it can stay empty while Consolidated is false.
    /// </summary>
    public DateTime? ConsolidatedTime { get; set; }
}
