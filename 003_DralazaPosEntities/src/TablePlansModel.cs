/*
 * Lists a table plan's settings together with CountTables, a count of the tables on that plan.
 */
namespace Dralaza.Pos.Entities;

public class TablePlansModel
{
    public Guid Id { get; set; }

    public string? Name { get; set; }

    public bool AutoOrder { get; set; }

    public bool DefaultPlan { get; set; }

    public bool Active { get; set; }

    public bool Deleted { get; set; }

    public int CountTables { get; set; }

    public int? Order { get; set; }
}
