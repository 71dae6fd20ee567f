/*
 * Groups a VAT report's totals for each level with its product rows.
 */
namespace Dralaza.Pos.Entities;

public class VatReportResultModel
{
    public List<VatReportTotalsModel>? Totals { get; set; }

    public List<VatReportProductsListModel>? Products { get; set; }
}
