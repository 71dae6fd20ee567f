/*
 * Describes one product line in the product sales report, with its document reference, quantity,
 * per-unit price, VAT and subtotal, a line total, and a flag for lines that belong to a combo.
 */
using Newtonsoft.Json;
using Dralaza.Pos.Entities;
using System;

namespace Dralaza.Pos.Web.Models.Reports
{
    public class ProductSalesReportItemModel
    {
        public Guid Id { get; set; }

        public DateTime? Date { get; set; }

        public int DocumentNumber { get; set; }

        public string DocumentCode { get; set; }

        public string ProductName { get; set; }

        public double Quantity { get; set; }

        public bool IsComboItem { get; set; }

        public double PricePerUnit { get; set; }

        public double VatAmountPerUnit { get; set; }

        public double SubtotalPerUnit { get; set; }

        public double Total { get; set; }

        public DateTime? LastUpdated { get; set; }
    }
}
