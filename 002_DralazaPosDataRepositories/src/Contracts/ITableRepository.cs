/*
 * Declares table queries and state changes. These cover busy tables, per-table employee lookup,
 * table fetch models, status changes, product timers and resets, on top of the activatable and
 * generic members.
 */
using Dralaza.Pos.Entities;
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
  
    public interface ITableRepository : IActivatableGenericRepository<Table>, IGenericRepository<Table>
    {
        IEnumerable<Table> SearchBusyTables(Guid tablePlanId);
        Table SearchBusyTable(Guid tableId, bool fromMobile = false);
        void ResetTables();
        Guid? GetEmployeeIdTable(Guid tableId, Guid? employeeId);
        /// <summary>
        /// Only tablePlanId and TableId are required. The optional values bind from this
        /// declaration when called through the interface.
        /// </summary>
        List<TableFetchModel> FetchTables(Guid tablePlanId, Guid TableId, Guid? EmployeeId = null, bool OrderByStatus = false, int filter = 0, bool isAdmin = false);
        void ChangeTableStatus(Guid tableId, int status, Guid? employeeId);
        object OpenTableProductTimer(Guid tableId, Guid employeeId, string DeviceId, Guid? EmployeeClockTimeId);

        void SetSalesDayIfNull();
    }


}
