/*
 * Holds one vendor purchase row for listing, with vendor, employee, invoice and amount fields.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Dralaza.Pos.Entities;

public class VendorPurchaseListModel
{
    public Guid Id { get; set; }

    public string? VendorName { get; set; }
    
    public string? EmployeeName { get; set; }

    public string? InvoiceNumber { get; set; }
    
    public string? Code { get; set; }

    public DateTime? InvoiceDate { get; set; }

    public DateTime? Date { get; set; }
    
    public double? PurchaseInvoicePayment { get; set; }

    public DocumentStatus Status { get; set; }

    public double? SubTotal { get; set; }

    public double? VatAmount { get; set; }

    /// <summary>
    /// Not mapped; returns SubTotal plus VatAmount only when both have values and 0 otherwise, e.g.
    /// 100 and 20 give 120, but 100 with a null VatAmount gives 0.
    /// </summary>
    [NotMapped]
    public double Total
    {
        get
        {
            if (SubTotal.HasValue && VatAmount.HasValue)
            {
                return (double)SubTotal + (double)VatAmount;
            }
            
            return 0;
        }
    }

    public Guid? VendorId { get; set; }

    public Guid? EmployeeId { get; set; }

    public string? Description { get; set; }
}
