/*
 * One sales document: date, number, code, description, employee, table, optional payment method,
 * delivery type, last update, product lines, and stored subtotal, VAT and total.
 */
using Dralaza.Pos.Entities.Contracts;
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Entities.Reports
{
    public class SalesReportItem: IEntity
    {
        public Guid Id { get; set; }

        public DateTime Date { get; set; }

        public int Number { get; set; }

        public string Code { get; set; }

        public string Description { get; set; }

        public List<SalesReportItemProduct> Products { get; set; }

        public string EmployeeName { get; set; }

        public Guid EmployeeId { get; set; }

        public double SubTotal { get; set; }

        public double VatAmount { get; set; }

        /// <summary>
        /// SalesReport groups rows by this value to find the most used table and averages SubTotal
        /// plus VatAmount per row.
        /// </summary>
        public int Table { get; set; }

        public double Total { get; set; }

        public PaymentMethod? Payment { get; set; }

        public DeliveryType DeliveryType { get; set; }
        public DateTime? LastUpdated { get; set; }

        public IEntity IsValid(bool close = false)
        {
            return this;
        }
    }
}
