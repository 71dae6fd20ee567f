/*
 * Describes one clock-in entry for the clock time report: when it started, an optional end, whose
 * it was, and optional money amounts that ClockTimeReportModel totals.
 */
using Newtonsoft.Json;
using Dralaza.Pos.Entities;
using System;

namespace Dralaza.Pos.Web.Models.Reports
{
    public class ClockTimeReportItemModel
    {
        public DateTime ClockInTime { get; set; }

        /// <summary>
        /// Nullable, so an entry can be reported without a clock-out time.
        /// </summary>
        public DateTime? ClockOutTime { get; set; }

        public string EmployeeName { get; set; }

        public ClockTimeType ClockTimeType { get; set; }

        public double? SalesAmount { get; set; }

        public double? FreeAmount { get; set; }

        public double? StartingAmount { get; set; }

        public double? HandoverAmount { get; set; }

        public bool Status { get; set; }

        public string Description { get; set; }

        public string UserName { get; set; }
    }
}
