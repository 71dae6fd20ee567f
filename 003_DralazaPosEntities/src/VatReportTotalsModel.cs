/*
 * Holds one VAT level and its total for a VAT report.
 */
namespace Dralaza.Pos.Entities;

public class VatReportTotalsModel
{
    public double? Level {get; set;}

    public double? Total {get; set;}
}
