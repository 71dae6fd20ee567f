/*
 * Describes one stock change document in a report, with its date, number, code and description and
 * the per-product quantities it changed.
 */
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Web.Models.Reports
{
    public class StockChangeReportItemModel
    {
        public Guid Id { get; set; }
        public DateTime Date { get; set; }
        public int Number { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public List<StockChangeItemReportProductModel> Products { get; set; }
    }
}
