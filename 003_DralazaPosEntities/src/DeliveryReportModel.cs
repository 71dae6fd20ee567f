/*
 * Report row for a delivery order: completion flag and its text form, delivery type code, delivery
 * employee and total.
 */
namespace Dralaza.Pos.Entities;

public class DeliveryReportModel
{
    public Guid Id { get; set; }
    public string Code { get; set; }
    public DateTime Date { get; set; }
    public bool? DeliveryCompleted { get; set; }
    public string DeliveryCompletedText { get; set; }
    public int? DeliveryType { get; set; }
    public Guid? DeliveryEmployeeId { get; set; }
    public string DeliveryEmployeeName { get; set; }
    public double Total { get; set; }
}
