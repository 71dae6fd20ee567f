/*
 * Extends Document with vendor, invoice and employee data, and validates a purchase by combining
 * its own checks with the base document's into one exception.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Dralaza.Pos.Entities;

public class VendorPurchase : Document
{
    public Guid? VendorId { get; set; }
    public Vendor? Vendor { get; set; }

    public string? InvoiceNumber { get; set; }

    public Guid? EmployeeId { get; set; }
    public Employee? Employee { get; set; }

    public DateTime? InvoiceDate { get; set; }

    public double? PurchaseInvoicePayment { get; set; }

    public bool Expense { get; set; }

    /// <summary>
    /// Declared with new, so it hides Document.IsValid: a call through a Document-typed reference
    /// runs the base method, not this one.
    /// </summary>
    public new IEntity IsValid(bool close = false)
    {
        var errors = new Dictionary<string, string>();

        // The vendor and invoice number are required only when closing.
        if (close)
        {
            if (VendorId.IsNullOrEmpty())
            {
                errors.Add("vendorId", ValidationMessage.Required());
            }
            
            if (InvoiceNumber.IsNullOrEmpty())
            {
                errors.Add("invoiceNumber", ValidationMessage.Required());
            }
        }

        // The base exception is caught and its errors are copied in, so one
        // DralazaPosValidationException carries both sets of failures.
        try
        {
            base.IsValid(close);
        }
        catch(DralazaPosValidationException e)
        {
            foreach (var errorsItem in e.Errors)
            {
                errors.Add(errorsItem.Key, errorsItem.Value);
            }
        }
        
        if (errors.Any())
        {
            throw new DralazaPosValidationException(errors);
        }
        
        return this;
    }
}
