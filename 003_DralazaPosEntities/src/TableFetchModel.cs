/*
 * Carries one table's data for display: its position and size on a plan, its status, running and
 * previous-day totals, the assigned employee and the plan it belongs to.
 */
namespace Dralaza.Pos.Entities;

public class TableFetchModel
{
    public Guid Id { get; set; }
    
    public string? Name { get; set; }
    
    public int Number { get; set; }

    public int TableX { get; set; }

    public int TableY { get; set; }

    public double LastDayTotal { get; set; }

    public double ActiveTotal { get; set; }

    public int Width { get; set; }

    public int Height { get; set; }

    public TableStatus Status { get; set; }

    public string? EmployeeName { get; set; }

    /// <summary>
    /// The explicit null initializer matches the default for a nullable Guid, so no employee is set
    /// until one is assigned.
    /// </summary>
    public Guid? EmployeeId { get; set; } = null;

    public Guid? TablePlanId { get; set; }

    public int OrderRank { get; set; }

    public string? Letter { get; set; }

    public Guid? ProductId { get; set; }

    public string? Icon { get; set; }

    public string? IdentifierCode { get; set; }

    public string? SpotId { get; set; }

    public bool HasTransfers { get; set; }
}
