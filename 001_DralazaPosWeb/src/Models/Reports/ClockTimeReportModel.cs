/*
 * Groups clock time rows and sums three of their nullable amounts on every read.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dralaza.Pos.Web.Models.Reports
{
    public class ClockTimeReportModel
    {
        public Guid Id { get; set; }

        public List<ClockTimeReportItemModel> Items { get; set; }

        /// <summary>
        /// Sum skips null rows, so amounts 10, null and 5.5 give 15.5. Rows that are all null give
        /// 0, and a null Items gives null.
        /// </summary>
        public double? TotalSalesAmount => Items?.Sum(e => e.SalesAmount);

        public double? TotalFreeAmount => Items?.Sum(e => e.FreeAmount);

        public double? TotalHandoverAmount => Items?.Sum(e => e.HandoverAmount);
    }
}
