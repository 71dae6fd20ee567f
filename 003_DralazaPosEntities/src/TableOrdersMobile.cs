/*
 * Describes table orders in two shapes: TableOrdersMobile nests the employee and its list of items
 * under one order, while TableOrdersMobileFlat puts order and item fields side by side in a single
 * record.
 */
using Dralaza.Pos.Entities.Reports;

namespace Dralaza.Pos.Entities;

public class TableOrdersMobile
{
    public Guid Id { get; set; }
    
    public EmployeeMobile? Employee { get; set; }
    
    public int Number { get; set; }
    
    public DateTime Date { get; set; }

    public DateTime? LastUpdated { get; set; }

    public DocumentStatus Status { get; set; }

    public DeliveryType? DeliveryType { get; set; }

    public double Total { get; set; }

    public List<SalesOrderItemMobile>? SalesOrderItems { get; set; }
}

 
/// <summary>
/// Order-level fields (Number, Date, Status, Total) sit next to item-level ones (ItemId, Quantity,
/// ProductId, PricePerUnit), and the item fields are nullable, so a record can carry an order
/// without an item.
/// </summary>
public class TableOrdersMobileFlat
{
    public Guid Id { get; set; }

    public Guid? ComboParentId { get; set; }

    
    public Guid EmployeeId { get; set; }
    
    public string EmployeeName { get; set; }

    public Guid? ItemId { get; set; }
    
    public DateTime? ItemLastUpdated { get; set; }
    
    public double? LastUpdatedQuantity { get; set; }

    public double? Quantity { get; set; }

    public bool? IsMultiCombo { get; set; }

    public Guid? ProductId { get; set; }

    public string? ProductName { get; set; }

    public double? PricePerUnit { get; set; }
    
    public int Number { get; set; }
    
    public DateTime Date { get; set; }

    public DateTime? LastUpdated { get; set; }

    public DocumentStatus Status { get; set; }

    public DeliveryType? DeliveryType { get; set; }

    public double Total { get; set; }
}
