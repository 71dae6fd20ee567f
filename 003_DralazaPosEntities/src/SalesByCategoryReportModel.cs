/*
 * Name, total and delivery method text for one row, all nullable.
 */
namespace Dralaza.Pos.Entities
{
    public class SalesByCategoryReportModel
    {
        #region Properties
        public string? Name { get; set; }
        public double? Total { get; set; }
        public string? DeliveryMethod { get; set; }
        #endregion
    }
}
