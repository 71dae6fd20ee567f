/*
 * A purchase book row: date, invoice number, supplier name and tax numbers, and VAT-split amounts.
 */
namespace Dralaza.Pos.Entities
{
    public class PurchaseBookReportModel
    {
        #region Properties

        public DateTime? Date { get; set; }
        public string? InvoiceNumber { get; set; }
        public string? Name { get; set; }
        public string? FiscalNumber { get; set; }
        public string? VatNumber { get; set; }
        public double? TotalWithoutVat0 { get; set; }
        public double? TotalWithoutVat8 { get; set; }
        public double? VatAmount8 { get; set; }
        public double? TotalWithoutVat18 { get; set; }
        public double? VatAmount18 { get; set; }

        /// <summary>
        /// Adds only the two VAT amounts, treating null as 0; the TotalWithoutVat columns are not
        /// included. VatAmount8 of 8 and a null VatAmount18 give 8.
        /// </summary>
        public double Total
        {
            get
            {
                var vatAmount8 = VatAmount8.HasValue ? VatAmount8.Value : 0;
                var vatAmount18 = VatAmount18.HasValue ? VatAmount18.Value : 0;
                return vatAmount8 + vatAmount18;
            }
        }
        #endregion
    }
}
