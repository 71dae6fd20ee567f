/*
 * Carries one report row that pairs a date with a sales value and a count.
 */
using System;

namespace Dralaza.Pos.Entities
{
    public class SalesDayReportModel
    {
        public double Value { get; set; }
        public int Count { get; set; }
        public DateTime Date { get; set; }
    }
}
