/*
 * Declares clock time report generation over a from and to date.
 */
using System;

using Dralaza.Pos.Entities.Reports;

namespace Dralaza.Pos.Services.Contracts.Reports
{
    public interface IClockTimeReportService
    {
        ClockTimeReport Generate(DateTime fromDate, DateTime toDate);
    }
}
