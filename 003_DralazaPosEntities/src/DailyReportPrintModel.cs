/*
 * Daily report amounts for printing, split by payment channel, damages, free amount, fiscal,
 * delivery, kitchen, bar, due payments and service fee. Every amount is nullable.
 */
namespace Dralaza.Pos.Entities;

public class DailyReportPrintModel
{
    public double? Total { get; set; }
    public double? Damages { get; set; }
    public double? FreeAmount { get; set; }
    public double? BankAmount { get; set; }
    public double? SwintoAmount { get; set; }
    public double? PayseraAmount { get; set; }

    public double? Fiscal { get; set; }
    public double? DeliveryAmount { get; set; }
    public double? KitchenAmount { get; set; }
    public double? BarAmount { get; set; }
    public double? DuePaymentAmount { get; set; }
    public double? ServiceFee { get; set; }
}
