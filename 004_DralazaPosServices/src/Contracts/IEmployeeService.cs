/*
 * Declares create, read, update and delete for employees, plus login and employee data lookups by
 * user id, the list of clocked-in employees, a POS value string, and moving an employee to a
 * device, reported as a bool.
 */
using Dralaza.Pos.Entities;
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Services.Contracts
{
    public interface IEmployeeService
    {
        IEnumerable<Employee> Search();
        Employee Details(Guid id);
        Employee Create(Employee employee);
        Employee Update(Guid id, Employee employee);
        void Delete(Guid id);
        EmployeeLogin GetByUserId(Guid userId);
        EmployeeData GetEmployeeData(Guid userId);
        List<ClockedinEmployee> GetClockedinEmployees();
        string PosValue();
        bool TransferToThisDevice(Guid employeeId, string deviceId);
    }
}
