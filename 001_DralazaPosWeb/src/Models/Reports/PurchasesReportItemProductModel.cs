/*
 * Describes one product line of a purchase in the report: the product, its category, and the
 * quantity bought with its unit price. No line total is stored.
 */
using System;

namespace Dralaza.Pos.Web.Models.Reports
{
    public class PurchasesReportItemProductModel
    {
        public Guid Id { get; set; }
        public string ProductName { get; set; }
        public Guid CategoryId { get; set; }
        public string CategoryName { get; set; }
        public double Quantity { get; set; }
        public double PricePerUnit { get; set; }
    }
}
