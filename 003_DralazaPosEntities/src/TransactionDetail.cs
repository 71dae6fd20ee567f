/*
 * Holds a dated transaction amount split into VAT and subtotal.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Dralaza.Pos.Entities;

public class TransactionDetail
{
    public double VatAmount { get; set; }

    public double SubTotal { get; set; }

    /// <summary>
    /// Computed on read and not stored: e.g. VatAmount 3 and SubTotal 17 give 20.
    /// </summary>
    [NotMapped]
    public double Total => VatAmount + SubTotal;

    public TransactionType? Type { get; set; }

    public DateTime Date { get; set; }
}
