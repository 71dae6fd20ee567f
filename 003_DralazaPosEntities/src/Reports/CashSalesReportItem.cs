/*
 * Holds one document row of a cash sales report: its date, number, code, employee, table, payment
 * type and product lines, with separate amount columns for fiscal cash, finished cash, card,
 * fiscal invoice, bank invoice and free, beside its own Total.
 */
using Dralaza.Pos.Entities.Contracts;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dralaza.Pos.Entities.Reports
{
    public class CashSalesReportItem : IEntity
    {
        public Guid Id { get; set; }

        public DateTime Date { get; set; }
        public int Number { get; set; }

        public string Code { get; set; }

        public string Employee { get; set; }

        public int Table { get; set; }

        public PaymentType PaymentType { get; set; }

        public List<SalesReportItemProduct> Products{ get; set; }

        public double CashFiscal { get; set; }

        public double CashFinish { get; set; }

        public double ByCard { get; set; }

        public double FiscalInvoice { get; set; }

        public double BankInvoice { get; set; }

        public double Free { get; set; }

        public double Total { get; set; }

        public string Bank { get; set; }

        /// <summary>
        /// Meets IEntity by returning this same instance, whatever the close flag is.
        /// </summary>
        public IEntity IsValid(bool close = false)
        {
            return this;
        }
    }
}
