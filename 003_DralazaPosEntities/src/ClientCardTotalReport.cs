/*
 * Carries one nullable Total for the client-card totals report.
 */
namespace Dralaza.Pos.Entities;

public class ClientCardTotalReport
{
   public double? Total { get; set; }
}
