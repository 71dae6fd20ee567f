/*
 * Holds one nullable Total for the delivery report totals.
 */
namespace Dralaza.Pos.Entities;

public class DeliveryReportTotalsModel
{
   public double? Total { get; set; }
}
