/*
 * Keeps tables on table plans in step with their sales orders and manages creating, placing,
 * updating and deleting them. Search and SearchTable read tables from ITableRepository and orders
 * from ISalesOrderRepository inside a sales-day window that starts at 05:30. They fill in
 * Employee, ActiveTotal and LastDayTotal on each table and write status changes back through
 * Update. Create and CreateMany number new tables one above the highest non-deleted number, and
 * CreateMany also lays them out in rows of ten. The remaining public methods pass their arguments
 * straight to the table repository.
 */
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Services.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dralaza.Pos.Services
{
    public class TableService : ITableService
    {
        private readonly ITableRepository _repository;
        private readonly ISalesOrderItemService _salesOrderItemService;
        private readonly ISalesOrderRepository _salesOrderRepository;
        /// <summary>
        /// Only the three repositories and services assigned below are kept in fields; the context
        /// and configuration repository parameters are not stored.
        /// </summary>
        public TableService(PosDbContext context, ITableRepository repository, ISalesOrderRepository salesOrderRepository, ISalesOrderItemService salesOrderItemService, IPosConfigurationRepository posConfigurationRepository)
        {
            _repository = repository;
            _salesOrderRepository = salesOrderRepository;
            _salesOrderItemService = salesOrderItemService;
        }

        public IEnumerable<Table> Search(Guid tablePlanId)
        {
            // When tablePlanId passes IsNotNull the query is limited to that plan; otherwise every
            // non-deleted table is read.
            var tablesQuery = _repository.Search()
                .AsQueryable()
                .Where(e => !e.Deleted && (tablePlanId.IsNotNull() ? e.TablePlanId == tablePlanId : true));
            // tables includes inactive tables and is what gets returned, while activeTables, the
            // Active subset, is the only one whose status is recalculated below.
            var tables = tablesQuery.OrderBy(e => e.Number).ToList();
            var activeTables = tablesQuery.Where(e => e.Active && !e.Deleted).OrderBy(e => e.Number).ToList();


            // The sales day runs from 05:30 to 05:30. After 05:30 only orders from 05:30 today
            // onward count. Before that, orders from 05:30 yesterday up to 05:30 today count. For
            // example, at 02:00 the window is 05:30 the previous day to 05:30 today.
            DateTime cutLineHour = DateTime.Today.AddHours(5.5);
            DateTime lastDay = DateTime.Today.AddDays(-1).AddHours(5.5);

            var result = _salesOrderRepository.Search()
                .Where(e => DateTime.Now >= cutLineHour ? e.Date >= cutLineHour : e.Date >= (lastDay) && e.Date <= cutLineHour);

            foreach (var table in activeTables)
            {
                List<SalesOrder> salesOrders;
                // Each active table issues its own query for its non-cancelled orders in the
                // window, with Employee loaded so it can be copied onto the table.
                salesOrders = result.Where(e => e.TableId == table.Id && e.Status != DocumentStatus.Cancel)
                    .Include(e => e.Employee).ToList();

                if (salesOrders.Any())
                {
                    // The table's employee is taken from the first order the query returns.
                    table.Employee = salesOrders[0].Employee;
                    // ActiveTotal sums order Total for Pending and Authorized orders only; for
                    // example, a Pending order of 10 and an Authorized one of 15 give 25.
                    table.ActiveTotal = salesOrders.Where(e => e.Status == DocumentStatus.Authorized || e.Status == DocumentStatus.Pending).Select(k => k.Total).Sum();
                    // Only an Available table is switched to Busy and saved; a table already in
                    // another status keeps it.
                    if (table.Status == TableStatus.Available)
                    {
                        table.Status = TableStatus.Busy;
                        Update(table.Id, table);
                    }

                }
                else
                {
                    // A table with no non-cancelled orders in the window is freed and saved.
                    // Update re-reads the stored table by Id and copies these values onto it.
                    table.Status = TableStatus.Available;
                    table.EmployeeId = null;
                    Update(table.Id, table);
                }
            }

            for (int i = 0; i < tables.Count; i++)
            {
                // LastDayTotal covers every returned table, inactive ones too, and sums all orders
                // in the window, cancelled ones included.
                tables[i].LastDayTotal = result.Where(g => g.TableId == tables[i].Id).AsEnumerable().Select(g => g.Total).Sum();
            }

            return tables;
        }

        public IEnumerable<Table> SearchTable(Guid tableId)
        {
            var tablesQuery = _repository.Search()
                .AsQueryable()
                .Where(e => !e.Deleted && (tableId.IsNotNull() ? e.Id == tableId : true));
            var tables = tablesQuery.OrderBy(e => e.Number).ToList();
            // Here only tables already marked Busy are rechecked, whatever their Active flag.
            var activeTables = tablesQuery.Where(e => e.Status == TableStatus.Busy).OrderBy(e => e.Number).ToList();

            // The orders are filtered by the requested tableId. With an empty id the orders of
            // every table are taken, matching the listed tables.
            var result = _salesOrderRepository.Search(x => x.Where(e => (tableId.IsNotNull() ? e.TableId == tableId : true) && e.Date >= DateTime.Today.AddHours(5.5)));

            // Unlike Search, the window here only starts at 05:30 today, so before 05:30 no orders
            // are found and every Busy table is freed.
            foreach (var table in activeTables)
            {
                List<SalesOrder> salesOrders;
                salesOrders = result.Where(e => e.TableId == table.Id && e.Status != DocumentStatus.Cancel)
                    .Include(e => e.Employee).ToList();

                if (salesOrders.Any())
                {
                    table.Employee = salesOrders[0].Employee;
                    // ActiveTotal is rebuilt from the item totals of Pending and Authorized orders
                    // rather than from order Total, and a Busy table that still has orders is not
                    // saved again.
                    table.ActiveTotal = result.Where(g => g.TableId == table.Id && (g.Status == DocumentStatus.Pending || g.Status == DocumentStatus.Authorized))
                         .Include(g => g.SalesOrderItems).AsEnumerable().Select(g => g.SalesOrderItems.Select(k => k.Total).Sum()).Sum();
                }
                else
                {
                    table.Status = TableStatus.Available;
                    table.EmployeeId = null;
                    Update(table.Id, table);
                }
            }

            for (int i = 0; i < tables.Count; i++)
            {
                // LastDayTotal sums order Total for every order of the table in the window,
                // cancelled ones included.
                tables[i].LastDayTotal = result.Where(g => g.TableId == tables[i].Id).Select(g => g.Total).ToList().Sum();
            }

            return tables;
        }

        public IEnumerable<Table> GetAllTablePLanTables(Guid tablePlanId)
        {
            // No Deleted filter is applied, so soft-deleted tables of the plan are returned too.
            var tables = _repository.Search().Where(e => e.TablePlanId == tablePlanId).ToList();
            return tables;
        }

        public Table SearchBusyTable(Guid tableId, bool fromMobile = false)
        {
            return _repository.SearchBusyTable(tableId, fromMobile);
        }

        public IEnumerable<Table> SearchBusyTables(Guid tablePlanId)
        {
            return _repository.SearchBusyTables(tablePlanId);
        }


        public Table Details(Guid id)
        {
            return _repository.Details(id);
        }
        /// <summary>
        /// Any incoming Id, Status and Number are overwritten before IsValid runs and the table is
        /// stored.
        /// </summary>
        public Table Create(Table table)
        {
            table.Id = Guid.NewGuid();
            table.Status = TableStatus.Available;
            table.Number = Number();

            table.IsValid();
            return _repository.Create(table);
        }

        /// <summary>
        /// Numbers are shared by all plans: the result is the highest non-deleted number plus one,
        /// or 1 when none exist. For example, numbers 1, 2 and 5 give 6, and a deleted table's
        /// number can come back if it was the highest.
        /// </summary>
        private int Number()
        {
            var number = _repository.Search().AsQueryable().Where(e => !e.Deleted).Select(e => e.Number);
            if (!number.Any())
            {
                return 1;
            }

            int maxNumber = number.Max();
            return maxNumber + 1;
        }

        /// <summary>
        /// count starts at the plan's current non-deleted tables and rises by one per created
        /// table. TablePosition uses it to decide when a new row begins, while Number and
        /// TablePosition query the repository again on each pass.
        /// </summary>
        public IEnumerable<Table> CreateMany(int tablesToBeCreated, Guid tablePlanId)
        {
            int count = _repository.Search().AsQueryable().Where(e => !e.Deleted && e.TablePlanId == tablePlanId).Count();
            List<Table> tables = new List<Table>();
            for (int i = 0; i < tablesToBeCreated; i++)
            {
                Table table = new Table();
                table.Id = Guid.NewGuid();
                table.Status = TableStatus.Available;
                table.Number = Number();
                table.Active = true;
                // Tables made here get fixed defaults: active, four people and zero width and
                // height.
                table.People = 4;
                table.TablePlanId = tablePlanId;
                table.Width = 0;
                table.Height = 0;

                int[] tablePosition = TablePosition(count, tablePlanId);
                table.TableX = tablePosition[0];
                table.TableY = tablePosition[1];
                var createdTable = _repository.Create(table);
                tables.Add(createdTable);
                count++;
            }
            return tables;
        }

        /// <summary>
        /// Returns {x, y}; an empty plan gives {0, 0}. When count is a multiple of 10 a new row
        /// starts at x 0, ten below the lowest row, so count 10 with a maximum TableY of 20 gives
        /// {0, 30}. Otherwise the table sits ten to the right of the plan's highest-numbered table
        /// on the last row, so a last TableX of 20 and maximum TableY of 0 give {30, 0}.
        /// </summary>
        private int[] TablePosition(int count, Guid tablePlanId)
        {
            var tablesQuery = _repository.Search().AsQueryable().Where(e => !e.Deleted && e.TablePlanId == tablePlanId);
            int[] tablePositions = new int[2];
            var initalTablePos = _repository.Search().AsQueryable().Where(e => !e.Deleted && e.TablePlanId == tablePlanId).Select(e => e.TableY);

            if (!tablesQuery.Any() || !initalTablePos.Any())
            {
                return tablePositions;
            }

            if (count % 10 == 0)
            {
                tablePositions[0] = 0;
                tablePositions[1] = initalTablePos.Max() + 10;
                return tablePositions;
            }

            tablePositions[0] = tablesQuery.OrderBy(e => e.Number).Last().TableX + 10;
            tablePositions[1] = initalTablePos.Max();
            return tablePositions;
        }

        /// <summary>
        /// Loads the stored table and copies each differing field from the given one, then
        /// validates and saves the stored entity and returns it.
        /// </summary>
        public Table Update(Guid id, Table table)
        {
            Table currentTable = Details(id);
            bool somethingToUpdate = false;

            if (currentTable.Name != table.Name)
            {
                currentTable.Name = table.Name;
                somethingToUpdate = true;
            }

            if (currentTable.Number != table.Number)
            {
                currentTable.Number = table.Number;
                somethingToUpdate = true;
            }

            if (currentTable.People != table.People)
            {
                currentTable.People = table.People;
                somethingToUpdate = true;
            }

            // A TableX or TableY of -1 or below leaves the stored position as it is.
            if (table.TableX > -1)
            {
                if (currentTable.TableX != table.TableX)
                {
                    currentTable.TableX = table.TableX;
                    somethingToUpdate = true;
                }
            }

            if (table.TableY > -1)
            {
                if (currentTable.TableY != table.TableY)
                {
                    currentTable.TableY = table.TableY;
                    somethingToUpdate = true;
                }
            }
            // Width and Height are only taken when positive, so zero keeps the stored size.
            if (table.Width > 0)
            {
                if (currentTable.Width != table.Width)
                {
                    currentTable.Width = table.Width;
                    somethingToUpdate = true;
                }
            }

            if (table.Height > 0)
            {
                if (currentTable.Height != table.Height)
                {
                    currentTable.Height = table.Height;
                    somethingToUpdate = true;
                }
            }

            // Status is copied unconditionally, so somethingToUpdate is always true by the end and
            // every call validates and saves.
            currentTable.Status = table.Status;
            somethingToUpdate = true;

            if (currentTable.Active != table.Active)
            {
                currentTable.Active = table.Active;
                somethingToUpdate = true;
            }

            if (currentTable.TablePlanId != table.TablePlanId)
            {
                currentTable.TablePlanId = table.TablePlanId;
                somethingToUpdate = true;
            }

            if (currentTable.EmployeeId != table.EmployeeId)
            {
                currentTable.EmployeeId = table.EmployeeId;
                somethingToUpdate = true;
            }

            if (currentTable.Letter != table.Letter)
            {
                currentTable.Letter = table.Letter;
                somethingToUpdate = true;
            }

            if (currentTable.ProductId != table.ProductId)
            {
                currentTable.ProductId = table.ProductId;
                somethingToUpdate = true;
            }

            if (currentTable.Icon != table.Icon)
            {
                currentTable.Icon = table.Icon;
                somethingToUpdate = true;
            }

            if (currentTable.IdentifierCode != table.IdentifierCode)
            {
                currentTable.IdentifierCode = table.IdentifierCode;
                somethingToUpdate = true;
            }

            if (currentTable.SpotId != table.SpotId)
            {
                currentTable.SpotId = table.SpotId;
                somethingToUpdate = true;
            }

            // Deleted is only copied when true, so Update can set the soft-delete flag but never
            // clear it.
            if (table.Deleted)
            {
                currentTable.Deleted = table.Deleted;
                somethingToUpdate = true;
            }

            if (somethingToUpdate)
            {
                currentTable.IsValid();
                _repository.Update(currentTable);
            }

            return currentTable;

        }

        /// <summary>
        /// Tries a hard delete first; if the repository throws any exception, the table is instead
        /// marked Deleted and saved through Update.
        /// </summary>
        public void Delete(Guid id)
        {
            try
            {
                _repository.Delete(id);
            }
            catch (Exception)
            {
                var entityToDelete = Details(id);
                entityToDelete.Deleted = true;
                Update(id, entityToDelete);
            }
        }

        /// <summary>
        /// Activate and the methods after it add nothing of their own and return or perform
        /// whatever the repository does with the same arguments.
        /// </summary>
        public Table Activate(Guid id)
        {
            return _repository.Activate(id);
        }

        public Table Deactivate(Guid id)
        {
            return _repository.Deactivate(id);
        }

        public void ResetTables()
        {
            _repository.ResetTables();
        }

        public Guid? GetEmployeeIdTable(Guid tableId, Guid? employeeId)
        {
            return _repository.GetEmployeeIdTable(tableId, employeeId);
        }

        public void SetSalesDayIfNull()
        {
            _repository.SetSalesDayIfNull();
        }

        /// <summary>
        /// The filter, ordering and admin arguments are forwarded in the same order to the
        /// repository, which builds the list.
        /// </summary>
        public List<TableFetchModel> FetchTables(Guid tablePlanId, Guid TableId, Guid? EmployeeId = null, bool OrderByStatus = false, int filter = 0, bool isAdmin = false)
        {
            return _repository.FetchTables(tablePlanId, TableId, EmployeeId, OrderByStatus, filter, isAdmin);
        }

        public void ChangeTableStatus(Guid tableId, int status, Guid? employeeId)
        {
            _repository.ChangeTableStatus(tableId, status, employeeId);
        }

        public object OpenTableProductTimer(Guid tableId, Guid employeeId, string DeviceId, Guid? EmployeeClockTimeId)
        {
            return _repository.OpenTableProductTimer(tableId, employeeId, DeviceId, EmployeeClockTimeId);
        }
    }
}
