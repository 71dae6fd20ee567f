/*
 * Builds a clock-time report from the employee clock records whose clock-in time falls in a date
 * range. One query loads each record with its employee and user, filters it and sorts it, and then
 * each record is copied into a flat report item.
 */
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities.Reports;
using Dralaza.Pos.Services.Contracts.Reports;

namespace Dralaza.Pos.Services.Reports
{
    public class ClockTimeReportService : IClockTimeReportService
    {
        private readonly IEmployeeClockTimeRepository _employeeClockTimeRepository;

        public ClockTimeReportService(IEmployeeClockTimeRepository employeeClockTimeRepository) {
            _employeeClockTimeRepository = employeeClockTimeRepository;
        }

        public ClockTimeReport Generate(DateTime fromDate, DateTime toDate)
        {
            var report = new ClockTimeReport();
            report.Items = new List<ClockTimeReportItem>();

            // Both bounds are inclusive and only ClockInTime is tested, so a shift that starts
            // inside the range but ends after toDate is still listed. Records come out earliest
            // clock-in first.
            var times = _employeeClockTimeRepository.Search(null).Include(e => e.Employee).Include(e => e.User).Where(d => d.ClockInTime >= fromDate && d.ClockInTime <= toDate).OrderBy(e => e.ClockInTime);

            foreach (var time in times)
            {
                // User is optional on a record, so a missing user gives an empty UserName, while
                // Employee is read directly.
                report.Items.Add(new ClockTimeReportItem() {
                    ClockInTime = time.ClockInTime,
                    ClockOutTime = time.ClockOutTime,
                    EmployeeName = time.Employee.Name,
                    ClockTimeType = time.ClockTimeType,
                    UserName = time.User != null ? time.User.UserName : "",
                    Description = time.Description,
                    SalesAmount = time.SalesAmount,
                    FreeAmount = time.FreeAmount,
                    StartingAmount = time.StartingAmount,
                    HandoverAmount = time.HandoverAmount,
                    Status = time.Status
                });
            }

            return report;
        }
    }
}
