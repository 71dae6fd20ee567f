/*
 * Holds a sales report's order rows and computes summary figures whenever they are read: sums, an
 * average order value, and the top employee and table found by grouping rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dralaza.Pos.Web.Models.Reports
{
    public class SalesReportModel
    {
        public Guid Id { get; set; }
        public List<SalesReportItemModel> Items { get; set; }

        public double? TotalSubtotal
        {
            get
            {
                return Items?.Sum(e => e.SubTotal);
            }
        }

        public double? TotalVatAmount
        {
            get
            {
                return Items?.Sum(e => e.VatAmount);
            }
        }

        public double? AverageOrderValue
        {
            get
            {
                // Average throws on an empty sequence, hence the early 0; null Items gives null.
                // For example, orders of 10+2 and 20+4 average 18.
                if (Items != null && !Items.Any()) return 0;
                return Items?.Average(e => (e.SubTotal + e.VatAmount));
            }
        }

        public string TopEmployeeBySales
        {
            get
            {
                if (Items != null && !Items.Any()) return "";
                // An empty list gives an empty string. Employees rank by summed Total, and ties
                // keep first appearance; for example, A with 30+10 beats B with 35.
                return Items?.GroupBy(x => x.EmployeeName).OrderByDescending(x => x.Sum(s => s.Total)).FirstOrDefault()?.FirstOrDefault()?.EmployeeName;
            }
        }

        public int? MostUsedTable
        {
            get
            {
                if (Items != null && !Items.Any()) return 0;
                // Picks the table with the most orders; when counts are equal, the table seen
                // first is kept.
                return Items?.GroupBy(x => x.Table).OrderByDescending(x => x.Count()).FirstOrDefault()?.First().Table;
            }
        }

        public double? mostUsedTableTotal
        {
            get
            {
                if (Items != null && !Items.Any()) return 0;
                // Ranks tables by summed Total, not by count. For example, table 1 with three
                // orders summing 30 and table 2 with one order of 50 give MostUsedTable 1 but 50
                // here.
                return Items?.GroupBy(x => x.Table).OrderByDescending(x => x.Sum(s => s.Total)).Select(x => x.Sum(s => s.Total)).FirstOrDefault();
            }
        }

        public double? Total
        {
            get
            {
                return Items?.Sum(e => e.Total);
            }
        }

    }
}
