/*
 * Carries the data for a stock reset email: the employee name, the recipients as one string, the
 * company, and per-product lines with Quantity, LastQuantity, prices and an optional doser value.
 */
using Dralaza.Pos.Entities;
using System.Collections.Generic;

namespace Dralaza.Pos.Web.Models
{
    public class StockResetEmailModel
    {
        public string EmployeeName { get; set; }

        public string Emails { get; set; }

        public string Company { get; set; }

        public List<StockResetItemModel> items { get; set; }
    }

    public class StockResetItemModel
    {
        public string ProductName { get; set; }

        public double Quantity { get; set; }

        public double LastQuantity { get; set; }

        public double? PurchasePrice { get; set; }

        public double SellPrice { get; set; }

        public double? Doser { get; set; }
    }
}
