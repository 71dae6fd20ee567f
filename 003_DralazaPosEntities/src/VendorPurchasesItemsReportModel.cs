/*
 * Holds one item row of a purchases report: name, quantity and unit price.
 */
namespace Dralaza.Pos.Entities;

public class VendorPurchasesItemsReportModel
{
    public string Name { get; set; }

    public double Quantity { get; set; }

    public double PricePerUnit { get; set; }
}
