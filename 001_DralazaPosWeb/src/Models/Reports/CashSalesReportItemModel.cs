/*
 * Holds one row of the cash sales report: the document's identity, who served which table, how it
 * was paid, its product lines, and the amounts split into separate money columns.
 */
using Newtonsoft.Json;
using Dralaza.Pos.Entities;
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Web.Models.Reports
{
    public class CashSalesReportItemModel
    {
        public Guid Id { get; set; }

        public DateTime Date { get; set; }

        public int Number { get; set; }

        public string Code { get; set; }

        public string Employee { get; set; }

        public int Table { get; set; }

        public PaymentType PaymentType { get; set; }

        public List<SalesReportItemProductModel> Products { get; set; }

        /// <summary>
        /// CashSalesReportModel sums each of these money columns across all rows to give the report
        /// totals.
        /// </summary>
        public double CashFiscal { get; set; }

        public double CashFinish { get; set; }

        public double ByCard { get; set; }

        public double FiscalInvoice { get; set; }

        public double BankInvoice { get; set; }

        public double Free { get; set; }

        public double Total { get; set; }

        public string Bank { get; set; }
    }
}
