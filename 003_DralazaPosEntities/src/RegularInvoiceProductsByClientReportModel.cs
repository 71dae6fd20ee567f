/*
 * A report row of client, product, quantity, price and total, all nullable.
 */
namespace Dralaza.Pos.Entities
{
    public class RegularInvoiceProductsByClientReportModel
    {
        #region Properties

        public string? ClientName { get; set; }
        public string? ProductName { get; set; }
        public double? Quantity { get; set; }
        public double? Price { get; set; }
        public double? Total { get; set; }
        #endregion
    }
}
