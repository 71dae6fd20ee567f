/*
 * Declares employee report generation for one employee Guid over a date range.
 */
using System;
using Dralaza.Pos.Entities.Reports;

namespace Dralaza.Pos.Services.Contracts.Reports
{
    public interface IEmployeeReportService
    {
        EmployeeReport Generate(DateTime fromDate, DateTime toDate, Guid employeeId);
    }
}
