/*
 * Describes one product sold within a sales report order: its category, optional parent category
 * and unit, and the quantity and total sold. The nullable ids let a row have no parent category or
 * unit.
 */
using System;

namespace Dralaza.Pos.Web.Models.Reports
{
    public class SalesReportItemProductModel
    {
        public Guid Id { get; set; }
        public string ProductName { get; set; }
        public Guid CategoryId { get; set; }
        public string CategoryName { get; set; }
        public Guid? CategoryParentId { get; set; }
        public string CategoryParentName { get; set; }
        public Guid? UnitId { get; set; }
        public string UnitName { get; set; }
        public double Quantity { get; set; }
        public double Total { get; set; }
    }
}
