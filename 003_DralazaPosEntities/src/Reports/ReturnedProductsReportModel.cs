/*
 * One returned product entry: product name and barcode, date, employee name, order code, quantity
 * and price.
 */
using System;

namespace Dralaza.Pos.Entities.Reports
{
    public class ReturnedProductsReportModel
    {
        public string ProductName { get; set; }
        public DateTime Date { get; set; }
        public string EmployeeName { get; set; }
        public string OrderCode { get; set; }
        public double Quantity { get; set; }
        public double Price { get; set; }
        public string Barcode { get; set; }
    }
}
