/*
 * Wraps a list of cash sales rows and exposes column totals that are computed from that list on
 * every read. Nothing is cached, so changing Items changes the totals at once.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dralaza.Pos.Web.Models.Reports
{
    public class CashSalesReportModel
    {
        public Guid Id { get; set; }

        public List<CashSalesReportItemModel> Items { get; set; }

        /// <summary>
        /// Null when Items is null and zero when it is empty; for rows of 10.5 and 4 this gives
        /// 14.5.
        /// </summary>
        public double? CashFiscal => Items?.Sum(e => e.CashFiscal);

        public double? CashFinish => Items?.Sum(e => e.CashFinish);

        public double? ByCard => Items?.Sum(e => e.ByCard);

        public double? FiscalInvoice => Items?.Sum(e => e.FiscalInvoice);

        public double? BankInvoice => Items?.Sum(e => e.BankInvoice);

        public double? Free => Items?.Sum(e => e.Free);

        public double? Total => Items?.Sum(e => e.Total);
    }
}
