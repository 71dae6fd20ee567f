/*
 * Holds one flattened export row that repeats an order's code, dates and employee beside a single
 * product line with its price, quantities and last change.
 */
using System;

namespace Dralaza.Pos.Entities
{
    public class SalesOrderPaymentModelReportDownload
    {
        public Guid Id { get; set; }
        public string Code { get; set; }
        public DateTime Date { get; set; }
        public DateTime? LastUpdated { get; set; }
        public string EmployeeName { get; set; }
        public double? ProductPrice { get; set; }
        public string ProductName { get; set; }
        public double? TotalPrice { get; set; }
        public double Quantity { get; set; }
        public double LastQuantity { get; set; }
        public DateTime? LastUpdatedItem { get; set; }
        public double? LastUpdatedQuantity { get; set; }
    }
}
