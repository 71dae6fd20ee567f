/*
 * A sales order for mobile: number, table number and letter, employee name, date, last update,
 * status, optional payment method, total and its lines.
 */
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Entities.Reports
{
    public class SalesOrderMobile
    {
        public Guid Id { get; set; }
        public int Number { get; set; }
        public int? TableNumber { get; set; }
        public string TableLetter { get; set; }
        public string EmployeeName { get; set; }
        public DateTime Date { get; set; }
        public DateTime? LastUpdated { get; set; }
        public DocumentStatus Status { get; set; }

        /// <summary>
        /// Nullable, so an order can have no payment method.
        /// </summary>
        public PaymentMethod? PaymentMethod { get; set; }

        public double Total { get; set; }
        public List<SalesOrderItemMobile> SalesOrderItems { get; set; }

    }
}
