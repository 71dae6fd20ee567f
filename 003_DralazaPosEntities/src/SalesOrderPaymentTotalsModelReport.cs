/*
 * Holds a single nullable grand total for a payment report.
 */
namespace Dralaza.Pos.Entities
{
    public class SalesOrderPaymentTotalsModelReport
    {
        public double? Total { get; set; }
    }
}
