/*
 * Holds one product row of a VAT report: level, product name, quantity, total and last update
 * time.
 */
namespace Dralaza.Pos.Entities;

public class VatReportProductsListModel
{
    public double? Level {get; set;}

    public string? ProductName {get; set;}

    public double? Quantity {get; set;}
    
    public double? Total {get; set;}
    
    public DateTime? LastUpdated { get; set;}
}
