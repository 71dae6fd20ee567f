/*
 * Pairs an action label with a numeric value as a simple report record.
 */
namespace Dralaza.Pos.Entities.Reports;

public class ActionValueModel
{
    public string? Action { get; set; }
    public double Value { get; set; }
}
