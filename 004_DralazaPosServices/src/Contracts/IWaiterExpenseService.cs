/*
 * Declares waiter expense search, creation and deletion; search takes two nullable Guids, and
 * creation also takes an employee Guid.
 */
using System;
using System.Collections.Generic;
using Dralaza.Pos.Entities;

#nullable enable

namespace Dralaza.Pos.Services.Contracts
{
    public interface IWaiterExpenseService
    {
        IEnumerable<WaiterExpense> Search(Guid? employeeClockinId, Guid? employeeId);

        WaiterExpense Create(WaiterExpense waiterExpense,Guid employeeId);

        void Delete(Guid id);
    }
}
