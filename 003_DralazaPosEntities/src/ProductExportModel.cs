/*
 * Flat product row for export: name, price, category, barcode and PluCode.
 */
namespace Dralaza.Pos.Entities
{
    public class ProductExportModel
    {
        public string Name { get; set; }
        public double Price { get; set; }
        public string Category { get; set; }
        public string Barcode { get; set; }
        public string PluCode { get; set; }
    }
}
