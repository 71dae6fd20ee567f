/*
 * Represents one sales order row in a sales report, with its employee, table, payment method,
 * delivery type, amounts and product lines. SalesReportModel groups and totals these rows.
 */
using Dralaza.Pos.Entities;
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Web.Models.Reports
{
    public class SalesReportItemModel
    {
        public Guid Id { get; set; }
        public DateTime Date { get; set; }
        public int Number { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public List<SalesReportItemProductModel> Products { get; set; }
        public string EmployeeName { get; set; }
        public Guid EmployeeId { get; set; }
        public double SubTotal { get; set; }
        public double VatAmount { get; set; }
        public int Table { get; set; }
        /// <summary>
        /// Holds the PaymentMethod enum value, not a payment record; Table below is the plain table
        /// number that SalesReportModel groups by.
        /// </summary>
        public PaymentMethod Payment { get; set; }
        public double Total { get; set; }
        public DeliveryType DeliveryType { get; set; }
        public DateTime? LastUpdated { get; set; }
    }
}
