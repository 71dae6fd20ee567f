/*
 * Holds report-wide sums of total, VAT, subtotal and invoice payments.
 */
namespace Dralaza.Pos.Entities;

public class VendorPurchasesReportTotalsModel
{
    public double? Total {get; set;}

    public double? VatAmount {get; set;}

    public double? SubTotal {get; set;}

    public double? PurchaseInvoicePayment {get; set; }
}
