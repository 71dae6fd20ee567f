/*
 * Carries one clock-time entry for a report: clock-in time, optional clock-out time, employee and
 * user names, entry type, status, description and optional sales, free, starting and handover
 * amounts.
 */
using System;

namespace Dralaza.Pos.Entities.Reports
{
    public class ClockTimeReportItem
    {
        public DateTime ClockInTime { get; set; }
        /// <summary>
        /// Nullable, so an entry can have no clock-out time.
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
