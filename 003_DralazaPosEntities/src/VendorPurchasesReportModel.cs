/*
 * Holds one vendor purchase row for a report: the document code, vendor, invoice number and date,
 * description, the amounts split into subtotal, VAT and total, and the invoice payment.
 */
namespace Dralaza.Pos.Entities;

public class VendorPurchasesReportModel
{
    public Guid Id { get; set; }
    
    public string? Code { get; set; }
    
    public double? Vat { get; set; }

    public double? Total { get; set; }

    public DateTime Date { get; set; }

    public string? VendorName { get; set; }

    public double? SubTotal { get; set; }

    public string? InvoiceNumber { get; set; }

    public string? Description { get; set; }

    public DateTime? InvoiceDate { get; set; }
    
    public double? PurchaseInvoicePayment { get; set; }
}
