/*
 * Contract for employee clock-in records: lookups by PIN or clock-in id, listings of all records,
 * one day's records or staff clock-ins, daily sales reports and one employee's product sales for a
 * clock-in, and clocking out either all staff or a single record. ApiClockOut returns bool?, so a
 * caller must handle a null outcome as well as true and false.
 */
using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
    public interface IEmployeeClockTimeRepository : IGenericRepository<EmployeeClockTime>
    {
        EmployeeClocktimeModel GetEmployeeClockTime(string pin);
        List<EmployeeClocktimeModel> GetClocktimes();
        EmployeeClockTime Create(EmployeeClockTime employeeClockTime);
        List<EmployeeClocktimeModel> GetAllClocktimesForTheDay(DateTime fromDate);
        DailyReportPrintModel GetDailySales(DateTime fromDate);
        void StaffEmployeeClockout();
        List<EmployeeProductSalesModel> GetEmployeeProductSales(Guid EmployeeId, Guid ClockinId);
        List<DailyReportCategoryTypeSalesModel> GetDailySalesByCategoryType(DateTime fromDate);
        bool? ApiClockOut(Guid employeeClockTimeId);
        List<EmployeeClockTime> GetStaffClockins();
        EmployeeClocktimeModel GetClocktimeByClId(Guid clockinId);
    }
}
