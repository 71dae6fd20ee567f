/*
 * Holds list-wide sums of purchase totals and invoice payments.
 */
namespace Dralaza.Pos.Entities;

public class VendorPurchaseListTotalsModel
{
    public double? Total {get; set;}

    public double? PurchaseInvoicePaymentTotal {get; set;}
}
