/*
 * Holds the rows of a cash sales report and derives report-wide totals for each payment column by
 * summing those rows.
 */
namespace Dralaza.Pos.Entities.Reports;

public class CashSalesReport : IEntity
{
    public Guid Id { get; set; }

    public List<CashSalesReportItem>? Items { get; set; }

    /// <summary>
    /// Each total is null when Items is null and 0 when Items is empty; e.g. rows with 10 and 5.5
    /// give 15.5.
    /// </summary>
    public double? CashFiscal => Items?.Sum(e => e.CashFiscal);

    public double? CashFinish => Items?.Sum(e => e.CashFinish);

    public double? ByCard => Items?.Sum(e => e.ByCard);

    public double? FiscalInvoice => Items?.Sum(e => e.FiscalInvoice);

    public double? BankInvoice => Items?.Sum(e => e.BankInvoice);

    public double? Free => Items?.Sum(e => e.Free);

    public double? Total => Items?.Sum(e => e.Total);

    /// <summary>
    /// No checks are made; the report is returned as is.
    /// </summary>
    public IEntity IsValid(bool close = false)
    {
        return this;
    }
}
