/*
 * Declares the table contract: busy-table and per-plan searches, CRUD with bulk creation,
 * activation toggles, status changes and a raw fetch-model listing. Most calls are keyed on a
 * table or table plan Guid.
 */
using System;
using System.Collections.Generic;
using Dralaza.Pos.Entities;

#nullable enable

namespace Dralaza.Pos.Services.Contracts
{
    public interface ITableService
    {
        /// <summary>
        /// fromMobile defaults to false when omitted.
        /// </summary>
        Table SearchBusyTable(Guid tableId, bool fromMobile = false);
        IEnumerable<Table> SearchBusyTables(Guid tablePlanId);
        IEnumerable<Table> Search(Guid tablePlanId);

        Table Details(Guid id);

        IEnumerable<Table> SearchTable(Guid tableId);

        Table Create(Table table);

        IEnumerable<Table> CreateMany(int tablesToBeCreated, Guid tablePlanId);

        Table Update(Guid id, Table table);

        void Delete(Guid id);

        Table Activate(Guid id);

        Table Deactivate(Guid id);

        void ResetTables();

        Guid? GetEmployeeIdTable(Guid tableId, Guid? employeeId);

        /// <summary>
        /// Only tablePlanId and TableId are required; EmployeeId defaults to null, OrderByStatus
        /// and isAdmin to false, and filter to 0.
        /// </summary>
        List<TableFetchModel> FetchTables(Guid tablePlanId, Guid TableId, Guid? EmployeeId=null,bool OrderByStatus=false,int filter=0,bool isAdmin=false);

        void ChangeTableStatus(Guid tableId, int status, Guid? employeeId);

        IEnumerable<Table> GetAllTablePLanTables(Guid tablePlanId);

        /// <summary>
        /// Returns object, so callers must cast or serialize the result.
        /// </summary>
        object OpenTableProductTimer(Guid tableId, Guid employeeId, string DeviceId, Guid? EmployeeClockTimeId);

        void SetSalesDayIfNull();
    }
}
