/*
 * Data for closing an order; printData is [NotMapped], so database mapping ignores it.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Dralaza.Pos.Entities;

public class CloseOrderModel
{
    public string IntegrationResponseId { get; set; }
    public string SpotId { get; set; }
    public double? Total { get; set; }
    [NotMapped]
    public List<ServicePrintData> printData { get; set; }
}
