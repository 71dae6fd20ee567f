/*
 * Holds one order row of a payment report, with payment method, delivery method and approver
 * already as text next to code, dates, employee, bank, table and amounts.
 */
using System;

namespace Dralaza.Pos.Entities
{
    public class SalesOrderPaymentModelReport
    {
        public Guid Id { get; set; }
        public string Code { get; set; }
        public double? Vat { get; set; }
        public double? Total { get; set; }
        public DateTime Date { get; set; }
        public string EmployeeName { get; set; }
        public string BankName { get; set; }
        public int? TableNumber { get; set; }
        public string PaymentMethodText { get; set; }
        public DateTime LastUpdated { get; set; }
        public string Description { get; set; }
        public string DeliveryMethod { get; set; }
        /// <summary>
        /// This is text here, unlike the Guid ApprovedBy in the fetch models.
        /// </summary>
        public string ApprovedBy { get; set; }
    }
}
