/*
 * Declares employee clock-in and clock-out: lookup and creation keyed by a PIN, clock-out with an
 * integer filter, printing per-employee details and totals from a start date, a staff-wide
 * clock-out, and fetching a clock record by its clock-in id.
 */
using Dralaza.Pos.Entities;
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Services.Contracts
{
    public interface IEmployeeClockTimeService
    {
        List<EmployeeClocktimeModel> Search();
        EmployeeClocktimeModel EmployeeClocktime(string pin);
        EmployeeClockTime Details(Guid id);
        EmployeeClockTime Create(EmployeeClockTime employeeClockTime, string pin);
        EmployeeClockTime EmployeeClockout(EmployeeClockTime employeeClockTime, int filter);
        void PrintEmployeeInfo(EmployeeClockTime employee);
        void PrintTotalInfo(DateTime fromDate);
        void StaffEmployeeClockout();
        EmployeeClocktimeModel GetClocktimeByClId(Guid clockinId);
    }
}
