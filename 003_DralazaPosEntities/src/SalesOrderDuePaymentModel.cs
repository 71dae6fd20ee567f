/*
 * SalesOrderDuePaymentModel is one order row with code, VAT, total, dates, employee, client, table
 * number and DuePaymentPayed amount. SalesOrderDuePaymentTotalsModel holds a total and a
 * DuePaymentPayed total as nullable figures.
 */
namespace Dralaza.Pos.Entities
{
    public class SalesOrderDuePaymentModel
    {
        #region Properties
        public Guid Id { get; set; }
        public string? Code { get; set; }
        public double? Vat { get; set; }
        public double? Total { get; set; }
        public DateTime Date { get; set; }
        public string EmployeeName { get; set; }
        public string? ClientPhone { get; set; }
        public int? TableNumber { get; set; }
        public string ClientName { get; set; }
        public DateTime LastUpdated { get; set; }
        public double? DuePaymentPayed { get; set; }
        #endregion
    }

    public class SalesOrderDuePaymentTotalsModel
    {
        #region Properties 
        public double? Total { get; set; }
        public double? DuePaymentPayedTotal { get; set; }
        #endregion
    }
}
