/*
 * A sales book row: date, invoice number, fiscal number, name and VAT-split amounts.
 */
namespace Dralaza.Pos.Entities
{
    public class SalesBookReportModel
    {
        #region Properties

        public DateTime? Date { get; set; }
        public string? InvoiceNumber { get; set; }
        public string? FiscalNumber { get; set; }
        public string? Name { get; set; }
        public double? TotalWithoutVat0 { get; set; }
        public double? TotalWithoutVat8 { get; set; }
        public double? VatAmount8 { get; set; }
        public double? TotalWithoutVat18 { get; set; }
        public double? VatAmount18 { get; set; }

        /// <summary>
        /// Adds only the two VAT amounts, with null counted as 0; the TotalWithoutVat columns are
        /// left out. For example, 18 and 8 give 26.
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
