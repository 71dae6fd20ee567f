/*
 * Records and lists expenses tied to an employee's open daily clock-in. Create attaches each new
 * expense to that clock-in and refuses when none is open. Search either filters by a clock-in id
 * or looks up the open daily clock-ins of an employee.
 */
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Services.Contracts;
using Dralaza.Pos.Framework.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using Dralaza.Pos.Data.Repositories.Contracts;

namespace Dralaza.Pos.Services
{
    public class WaiterExpenseService : IWaiterExpenseService
    {
        private readonly IWaiterExpenseRepository _repository;
        private readonly IEmployeeClockTimeRepository _employeeClockTimeRepository;

        public WaiterExpenseService(IWaiterExpenseRepository repository, IEmployeeClockTimeRepository employeeClockTimeRepository)
        {
            _repository = repository;
            _employeeClockTimeRepository = employeeClockTimeRepository;
        }

        /// <summary>
        /// When employeeId is null, expenses are filtered by clock-in id, and a null clock-in id
        /// matches expenses without one. Otherwise employeeClockinId is ignored and the filter
        /// takes the employee's open daily clock-ins (Status false).
        /// </summary>
        public IEnumerable<WaiterExpense> Search(Guid? employeeClockinId,Guid? employeeId)
        {
            if (employeeId==null)
            return _repository.Search().Where(e=>e.EmployeeClockinId == employeeClockinId);
            else
            return _repository.Search().Where(e => e.EmployeeClockin.EmployeeId == employeeId && e.EmployeeClockin.ClockTimeType==ClockTimeType.Daily && e.EmployeeClockin.Status==false);
        }

        public WaiterExpense Create(WaiterExpense waiterExpense, Guid employeeId)
        {
            waiterExpense.Id = Guid.NewGuid();
            // The server's local time is stamped, overwriting any Date the caller supplied.
            waiterExpense.Date = DateTime.Now;
            // An open daily clock-in is one with Status false. No ordering is applied, so if
            // several exist the expense goes to whichever the query returns first.
            var EmployeeClockTime = _employeeClockTimeRepository.Search().Where(e => e.EmployeeId == employeeId && e.ClockTimeType == ClockTimeType.Daily && e.Status==false).FirstOrDefault();
            if (EmployeeClockTime != null)
            {
                waiterExpense.EmployeeClockinId = EmployeeClockTime.Id;
            return _repository.Create(waiterExpense);
            }
            else throw new DralazaPosBadRequestException("The employee has no open daily clock-in.");
        }

        public void Delete(Guid id)
        {
            _repository.Delete(id);
        }
    }
}
