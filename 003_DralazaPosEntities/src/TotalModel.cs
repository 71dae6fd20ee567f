/*
 * Wraps one nullable total value as a result record.
 */
namespace Dralaza.Pos.Entities;

public class TotalModel
{
    public double? Total { get; set; }
}
