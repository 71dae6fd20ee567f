/*
 * Holds order fields and one line's fields side by side in a single row. The line fields and
 * several order fields are nullable, so a row can carry an order with no line. Status and
 * PaymentMethod are plain ints here, while SalesOrderMobile uses enum types for them.
 */
using System;

namespace Dralaza.Pos.Entities.Reports
{
    public class SalesOrderReportFlat
    {
        public Guid Id { get; set; }
        public int? Number { get; set; }
        public int? TableNumber { get; set; }
        public string TableLetter { get; set; }
        public string EmployeeName { get; set; }
        public int? Status { get; set; }
        public DateTime Date { get; set; }
        public DateTime? LastUpdated { get; set; }
        public int? PaymentMethod { get; set; }
        public Guid? ItemId { get; set; }
        public DateTime? ItemLastUpdated { get; set; }
        public double? LastQuantity { get; set; }
        public double? Quantity { get; set; }
        public bool? IsMultiCombo { get; set; }
        public Guid? ProductId { get; set; }
        public string ProductName { get; set; }
        public Guid? ParentId { get; set; }
        public double? PricePerUnit { get; set; }
        public double Total { get; set; }
    }
}
