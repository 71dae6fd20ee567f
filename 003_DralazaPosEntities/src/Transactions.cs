/*
 * Holds transaction amounts grouped by date and type.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Dralaza.Pos.Entities;

public class Transactions
{
    public double? VatAmount { get; set; }

    public double? SubTotal { get; set; }

    /// <summary>
    /// Null parts count as zero, so VatAmount null with SubTotal 50 gives 50; the value is not
    /// mapped to a column.
    /// </summary>
    [NotMapped]
    public double Total => VatAmount.GetValueOrDefault() + SubTotal.GetValueOrDefault();

    public TransactionType Type {get; set;}

    public DateTime GroupedDate { get; set; }
}
