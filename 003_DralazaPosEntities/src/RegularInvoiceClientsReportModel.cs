/*
 * A report row for a regular invoice: order id, invoice number, code, client name and fiscal
 * number, total and date, all nullable.
 */
namespace Dralaza.Pos.Entities
{
    public class RegularInvoiceClientsReportModel
    {
        #region Properties 
        public Guid? SalesOrderId { get; set; }
        public int? RegularInvoiceNumber { get; set; }
        public string? Code { get; set; }
        public string? ClientName { get; set; }
        public string? ClientFiscalNumber { get; set; }
        public double? Total { get; set; }
        public DateTime? Date { get; set; }
        #endregion
    }
}
