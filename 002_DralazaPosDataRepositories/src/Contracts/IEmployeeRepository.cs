/*
 * Employee repository contract adding one employee's data by user id, the clocked-in employees, a
 * string PosValue, and moving an employee to a device id.
 */
using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
    public interface IEmployeeRepository : IGenericRepository<Employee>
    {
        EmployeeData GetEmployeeData(Guid userId);
        List<ClockedinEmployee> GetClockedinEmployees();
        string PosValue();
        bool TransferToThisDevice(Guid employeeId, string deviceId);
    }
}
