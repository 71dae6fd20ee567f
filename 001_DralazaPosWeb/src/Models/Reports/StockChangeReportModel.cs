/*
 * Lists the stock change documents shown in a stock change report, with no derived totals.
 */
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Web.Models.Reports
{
    public class StockChangeReportModel
    {
        public Guid Id { get; set; }
        public List<StockChangeReportItemModel> Items { get; set; }
    }
}
