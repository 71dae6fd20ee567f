/*
 * Product name, a second name, quantity and total for one row, all nullable.
 */
namespace Dralaza.Pos.Entities
{
    public class SalesByMakerReportModel
    {
        #region Properties
        public string? ProductName { get; set; }
        public string? Name { get; set; }
        public double? Quantity { get; set; }
        public double? Total { get; set; }
        #endregion
    }
}
