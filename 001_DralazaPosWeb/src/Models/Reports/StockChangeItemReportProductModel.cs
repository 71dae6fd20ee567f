/*
 * Describes one product within a stock change document in the report, giving its category and the
 * quantity changed.
 */
using System;

namespace Dralaza.Pos.Web.Models.Reports
{
    public class StockChangeItemReportProductModel
    {
        public Guid Id { get; set; }
        public string ProductName { get; set; }
        public Guid CategoryId { get; set; }
        public string CategoryName { get; set; }
        public double Quantity { get; set; }
    }
}
