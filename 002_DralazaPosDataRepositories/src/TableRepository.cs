/*
 * Reports which tables carry sales orders inside the current business window, assigns and frees
 * tables for employees, and opens an order on a table tied to a timed product. Each time-based
 * method works out a window with the same rule: from 05:30 today once the clock has passed it,
 * otherwise from 05:30 yesterday up to 05:30 today. SearchBusyTables and SearchBusyTable filter
 * orders in the database and build Table objects in memory. FetchTables and ResetTables assemble
 * raw SQL text that is mapped to TableFetchModel rows. GetEmployeeIdTable, ResetTables,
 * ChangeTableStatus and OpenTableProductTimer all write a table's Status and EmployeeId together,
 * and that pair marks who holds a table.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Data;
using System.Linq;

namespace Dralaza.Pos.Data.Repositories
{
    /// <summary>
    /// Table repository that adds order-window queries and table assignment on top of the
    /// activatable generic repository, working directly on the shared PosDbContext exposed as
    /// Context.
    /// </summary>
    public class TableRepository : ActivatableGenericRepository<Table>, ITableRepository
    {
        /// <summary>
        /// Configuration read by SetSalesDayIfNull and OpenTableProductTimer:
        /// AutomaticallyCloseOrder decides whether SalesDay is set, and ClosedTime moves the cut
        /// line used for SalesDay.
        /// </summary>
        private readonly PosConfig _posConfig;

        public TableRepository(PosDbContext context,
            PosConfig posConfig) : base(context)
        {
            _posConfig = posConfig;
        }

        /// <summary>
        /// Search Tables
        /// </summary>
        /// <param name="tablePlanId">Id of TablePlan</param>
        /// <returns>IEnumerable of Table</returns>
        public IEnumerable<Table> SearchBusyTables(Guid tablePlanId)
        {
            // Window bounds: at 14:00 the window starts at 05:30 today; at 03:00 it runs from
            // 05:30 yesterday to 05:30 today, so orders placed after midnight still count toward
            // the previous business day.
            DateTime lastDay = DateTime.Today.AddHours(5.5).AddDays(-1);
            DateTime cutLineHour = DateTime.Today.AddHours(5.5);


            // Only the filter runs in SQL; ToList pulls the orders so grouping and projection run
            // in memory. An empty tablePlanId turns the plan filter into true, so every plan is
            // searched. Each group becomes one new Table copied from its first order's table, with
            // Employee taken from the first unpaid order, ActiveTotal summing New and Ammended
            // orders, and LastDayTotal summing Payed orders. For example, orders of 20 (New), 15
            // (Ammended) and 40 (Payed) give ActiveTotal 35 and LastDayTotal 40.
            var tableOrders = Context.SalesOrders
               .Include(d => d.Table)
               .Include(d => d.Employee)
               .Where(so => !so.Table.Deleted && (!tablePlanId.IsNullOrEmpty() ? so.Table.TablePlanId == tablePlanId : true) &&
                (DateTime.Now >= cutLineHour ? so.Date >= cutLineHour : (so.Date >= lastDay && so.Date <= cutLineHour)))
               .ToList()
               .GroupBy(so => so.TableId)
               .Select(tableOrders => new Table
               {
                   Active = tableOrders.FirstOrDefault().Table.Active,
                   Deleted = tableOrders.FirstOrDefault().Table.Deleted,
                   Employee = tableOrders.Where(g => g.Status != DocumentStatus.Payed).FirstOrDefault() != null ? tableOrders.Where(g => g.Status != DocumentStatus.Payed).FirstOrDefault().Employee : null,
                   Id = tableOrders.FirstOrDefault().Table.Id,
                   Width = tableOrders.FirstOrDefault().Table.Width,
                   Name = tableOrders.FirstOrDefault().Table.Name,
                   TableX = tableOrders.FirstOrDefault().Table.TableX,
                   TableY = tableOrders.FirstOrDefault().Table.TableY,
                   Status = tableOrders.FirstOrDefault().Table.Status,
                   Height = tableOrders.FirstOrDefault().Table.Height,
                   TablePlanId = tableOrders.FirstOrDefault().Table.TablePlanId,
                   Number = tableOrders.FirstOrDefault().Table.Number,
                   Letter = tableOrders.FirstOrDefault().Table.Letter,
                   People = 0,
                   ActiveTotal = tableOrders.Where(e => e.Status == DocumentStatus.New || e.Status == DocumentStatus.Ammended).Sum(k => k.Total),
                   LastDayTotal = tableOrders.Where(g => g.Status == DocumentStatus.Payed).Sum(g => g.Total)
               }
               ).ToList();

            // Ids of tables that already have a built entry, used to avoid listing a table twice.
            var ids = tableOrders.Select(g => g.Id).ToList();

            // Tables with no order in the window are added as their stored entities, so each
            // non-deleted table of the plan appears exactly once, and these entries keep the
            // totals and employee they carry in the database.
            var ID = Context.Tables
                .Where(g => !ids.Contains(g.Id) && !g.Deleted && (!tablePlanId.IsNullOrEmpty() ? g.TablePlanId == tablePlanId : true))
                .ToList();

            tableOrders.AddRange(ID);

            // The query is deferred over the combined list; both sources already exclude deleted
            // tables.
            return tableOrders.Where(g => !g.Deleted);
        }

        /// <summary>
        /// Search Busy Table
        /// </summary>
        /// <param name="TableId">Id of Table</param>
        /// <returns>Table</returns>
        public Table SearchBusyTable(Guid tableId, bool fromMobile = false)
        {
            // Same window rule as SearchBusyTables, repeated here so each call reads the current
            // clock.
            DateTime lastDay = DateTime.Today.AddHours(5.5).AddDays(-1);
            DateTime cutLineHour = DateTime.Today.AddHours(5.5);


            // The filter runs in the database; the grouping and the Table projection run in memory,
            // as in SearchBusyTables. By default paid orders are excluded. With fromMobile they are included, and then LastDayTotal covers every
            // order status in the window.
            Table cr = Context.SalesOrders
                .Where(so => !so.Table.Deleted && so.TableId == tableId && (DateTime.Now >= cutLineHour ? so.Date >= cutLineHour : so.Date >= lastDay && so.Date <= cutLineHour) && (!fromMobile ? so.Status != DocumentStatus.Payed : true))
               .Include(d => d.Table).Include(d => d.Employee).AsEnumerable()
               .GroupBy(so => so.TableId)
               .Select(tableOrders => new Table
               {
                   Active = tableOrders.FirstOrDefault().Table.Active,
                   Deleted = tableOrders.FirstOrDefault().Table.Deleted,
                   Employee = tableOrders.Where(g => g.Status != DocumentStatus.Payed).FirstOrDefault() != null ? tableOrders.Where(g => g.Status != DocumentStatus.Payed).FirstOrDefault().Employee : null,
                   Id = tableOrders.FirstOrDefault().Table.Id,
                   Width = tableOrders.FirstOrDefault().Table.Width,
                   Name = tableOrders.FirstOrDefault().Table.Name,
                   TableX = tableOrders.FirstOrDefault().Table.TableX,
                   TableY = tableOrders.FirstOrDefault().Table.TableY,
                   Status = tableOrders.FirstOrDefault().Table.Status,
                   Height = tableOrders.FirstOrDefault().Table.Height,
                   TablePlanId = tableOrders.FirstOrDefault().Table.TablePlanId,
                   Number = tableOrders.FirstOrDefault().Table.Number,
                   Letter = tableOrders.FirstOrDefault().Table.Letter,
                   People = 0,
                   ActiveTotal = tableOrders.Where(e => e.Status == DocumentStatus.New || e.Status == DocumentStatus.Ammended).Sum(k => k.Total),
                   LastDayTotal = tableOrders.Sum(g => g.Total),
               }
               ).ToList().FirstOrDefault();

            // When the table has no matching order in the window, the stored table entity is
            // returned as is; an unknown id yields null.
            if (cr == null)
                cr = Context.Tables
                .Where(g => g.Id.Equals(tableId))
                .FirstOrDefault();

            return cr;

        }

        /// <summary>
        /// Bind a Table with User
        /// </summary>
        /// <param name="tableId">Id of Table</param>
        /// <param name="employeeId">Id of Employee</param>
        /// <returns></returns>
        public Guid? GetEmployeeIdTable(Guid tableId, Guid? employeeId)
        {
            // First caller wins: a table with no employee is claimed by employeeId and marked
            // Busy, and later callers get the existing holder back instead.
            var table = Context.Tables.Where(g => g.Id == tableId).FirstOrDefault();
            if (table != null && table.EmployeeId.IsNullOrEmpty())
            {
                // employeeId.Value throws InvalidOperationException when a null employeeId reaches
                // a free table.
                table.EmployeeId = employeeId.Value;
                table.Status = TableStatus.Busy;
                Context.Tables.Update(table);
                Context.SaveChanges();

                return employeeId;
            }
            else if (table != null)
                return table.EmployeeId;

            // Null means the table id does not exist.
            return null;
        }

        /// <summary>
        /// Search Tables
        /// </summary>
        /// <param name="TablePlanId">Id of TablePlan</param>
        /// <returns></returns>
        public List<TableFetchModel> FetchTables(Guid tablePlanId, Guid TableId, Guid? EmployeeId = null, bool OrderByStatus = false, int filter = 0, bool isAdmin = false)
        {

            // date is captured once so every elapsed-time expression in the SQL measures against
            // the same instant.
            DateTime lastDay = DateTime.Today.AddHours(5.5).AddDays(-1);
            DateTime cutLineHour = DateTime.Today.AddHours(5.5);
            DateTime date = DateTime.Now;
            // Condition that limits totals to the caller's own orders; with no EmployeeId it
            // compares against Guid.Empty.
            string secondPart = " D2.\"SalesOrder_EmployeeId\"='" + (EmployeeId.HasValue ? EmployeeId.Value : Guid.Empty).ToString() + "' ";

            string subQuery = "";

            // Same window rule as the LINQ methods, written as SQL text over the D2 document
            // alias.
            if (DateTime.Now >= cutLineHour)
            {
                subQuery = " D2.\"Date\">= '" + cutLineHour.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";
            }
            else
            {
                subQuery = " D2.\"Date\"<= '" + cutLineHour.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND D2.\"Date\">=  '" + lastDay.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";
            }

            // Has_Transfers reports whether any transfer to this employee falls in the window.
            // ActiveTotal adds VAT and subtotal of sales orders whose status is in the set chosen
            // by filter (0 picks the narrower set), plus timed-service charges from ser for some
            // statuses; LastDayTotal does the same for status 4. Totals ignore the employee
            // condition when ShowAllTableTotals is true or isAdmin is set. OrderRank is 2 for
            // status 0, 1 for status 1 held by this employee, 0 otherwise. An empty TableId lists
            // the whole plan; otherwise only that table.
            string sql = "WITH Has_Transfers AS (select count(*)>0 as \"Result\" from \"TableTransfers\" as D2 where D2.\"ToEmployeeId\"='" + (EmployeeId.HasValue ? EmployeeId.Value : Guid.Empty).ToString() + "' and " + subQuery + ") SELECT DISTINCT \"Tables\".\"Id\", \"Tables\".\"Name\", \"Tables\".\"ProductId\", \"Tables\".\"Icon\", \"Tables\".\"Number\",\"TableX\",\"TableY\",\"Width\",\"Height\", \"Letter\", \"Tables\".\"Status\",\"TablePlanId\",\"Tables\".\"EmployeeId\",\"Tables\".\"IdentifierCode\",\"Tables\".\"SpotId\",e.\"Name\" as EmployeeName,(SELECT \"Result\" FROM Has_Transfers) as \"HasTransfers\", (sum( case when D2.\"Discriminator\"='SalesOrder' and " + (filter == 0 ? "D2.\"Status\" in (0,6)" : "D2.\"Status\" in (0, 1, 5, 6)") + " AND " + subQuery + " AND (CASE WHEN PC2.\"ShowAllTableTotals\" OR " + isAdmin.ToString() + " THEN TRUE ELSE " + secondPart + " END) then D2.\"VatAmount\"+D2.\"SubTotal\" + case when D2.\"Status\" in (0, 5, 6) then COALESCE(ser.Total,0) else 0 end else 0 end) ) as ActiveTotal, sum( case when D2.\"Discriminator\"='SalesOrder' and D2.\"Status\" in (4) AND " + subQuery + " AND (CASE WHEN PC2.\"ShowAllTableTotals\" OR " + isAdmin.ToString() + " THEN TRUE ELSE " + secondPart + " END) then D2.\"VatAmount\"+D2.\"SubTotal\" else 0 end)  as LastDayTotal,  (CASE WHEN \"Tables\".\"Status\" = 0 THEN 2 WHEN  \"Tables\".\"Status\" = 1 AND \"Tables\".\"EmployeeId\" = '" + (EmployeeId.HasValue ? EmployeeId.Value : Guid.Empty).ToString() + "' THEN 1 ELSE 0 END) as \"OrderRank\" from \"Tables\" INNER JOIN \"PosConfiguations\" PC2 ON true left join \"Documents\" D2 on \"Tables\".\"Id\" =\"SalesOrder_TableId\" left join (select \"DocumentId\",  (case when min(\"PriceType\") = 0 AND min(\"PricePerUnit\")=0 then COALESCE(max(P.\"Price\"),0) else 0 end) +(COALESCE(max((select(d->'price')::decimal * \"Quantity\" * ((EXTRACT(EPOCH FROM('" + date.ToString("yyyy-MM-dd HH:mm:ss.fff") + "')::timestamp) - EXTRACT(EPOCH from \"LastUpdated\"))/(Case when(d->'timeType')::integer = 0 then 60.0 else 3600.0 end ))/(d->'secondTimeValue')::decimal from jsonb_array_elements((CASE WHEN \"PriceRule\" is null then '[]' else \"PriceRule\" end))  as d where \"ProductType\"=2 and \"PriceType\" = 1 limit 1)),0) + COALESCE(min((select(d->'price')::decimal * \"Quantity\"  from jsonb_array_elements((CASE WHEN \"PriceRule\" is null then '[]' else \"PriceRule\" end)) as d where \"ProductType\"=2 and \"PriceType\" = 2 and (d->'firstTimeValue')::decimal <= Case when(d->'timeType')::integer = 0 then (EXTRACT(EPOCH FROM  ('" + date.ToString("yyyy-MM-dd HH:mm:ss.fff") + "')::timestamp) - EXTRACT(EPOCH from \"LastUpdated\")) / 60.0 else (EXTRACT(EPOCH FROM  ('" + date.ToString("yyyy-MM-dd HH:mm:ss.fff") + "')::timestamp) - EXTRACT(EPOCH from \"LastUpdated\")) / 3600.0  end and (d->'secondTimeValue')::decimal > Case when(d->'timeType')::integer = 0 then(EXTRACT(EPOCH FROM('" + date.ToString("yyyy-MM-dd HH:mm:ss.fff") + "')::timestamp) - EXTRACT(EPOCH from \"LastUpdated\")) / 60.0 else (EXTRACT(EPOCH FROM ('" + date.ToString("yyyy-MM-dd HH:mm:ss.fff") + "')::timestamp) - EXTRACT(EPOCH from \"LastUpdated\")) / 3600.0 end)) ,0)) as Total       from \"DocumentItems\" inner join \"Products\" P on P.\"Id\" = \"DocumentItems\".\"ProductId\" where \"ProductType\"=2 AND \"LastUpdated\">='" + lastDay.ToString("yyyy-MM-dd HH:mm:ss.fff") + "'      group by  \"DocumentId\")   as ser on D2.\"Id\" = ser.\"DocumentId\" left join \"Employees\" E on \"Tables\".\"EmployeeId\" = E.\"Id\" where  \"Tables\".\"Deleted\"=false" + (TableId.IsNullOrEmpty() ? " AND \"TablePlanId\"= '" + tablePlanId.ToString() + "'" : " AND \"Tables\".\"Id\" = '" + (TableId.ToString()) + "' ") + "group by \"Tables\".\"Id\",\"Tables\".\"Status\",\"TablePlanId\",\"Tables\".\"EmployeeId\", e.\"Name\" " + (OrderByStatus ? " ORDER BY \"OrderRank\", \"Tables\".\"Number\"" : "order by \"Number\" ");
            


            // The timed charge in ser: rules with PriceType 1 charge price times quantity times
            // elapsed minutes (timeType 0) or hours, divided by secondTimeValue; for price 10,
            // quantity 1, secondTimeValue 30 and 45 minutes elapsed this gives 10 × 1 × 45 / 30 =
            // 15. Rules with PriceType 2 charge price times quantity for the band whose
            // firstTimeValue to secondTimeValue range contains the elapsed time. Rows are read
            // without tracking, as they are not entities to save.
            return Context.TableFetchModel.FromSqlRaw(sql).AsNoTracking().ToList();
        }

        /// <summary>
        /// ResetTables
        /// </summary>
        public void ResetTables()
        {
            // Window bounds for counting orders, same rule as elsewhere in the repository.
            DateTime lastDay = DateTime.Today.AddHours(5.5).AddDays(-1);
            DateTime cutLineHour = DateTime.Today.AddHours(5.5);
            string subQuery = "";
            if (DateTime.Now >= cutLineHour)
            {
                subQuery = " D2.\"Date\">= '" + cutLineHour.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";
            }
            else
            {
                subQuery = " D2.\"Date\"<= '" + cutLineHour.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND D2.\"Date\">=  '" + lastDay.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";
            }

            // Here ActiveTotal counts sales orders in the window instead of summing money, and the
            // remaining computed columns are constants so the row still maps to TableFetchModel;
            // there is no Deleted or plan filter, so every table is checked.
            string sql = "SELECT DISTINCT \"Tables\".\"Id\", \"Tables\".\"Name\", \"Tables\".\"ProductId\", \"Tables\".\"Icon\", \"Tables\".\"Number\",\"TableX\",\"TableY\",\"Width\",\"Height\",\"Letter\", \"Tables\".\"Status\",\"TablePlanId\",\"Tables\".\"EmployeeId\",\"Tables\".\"IdentifierCode\",\"Tables\".\"SpotId\",e.\"Name\" as EmployeeName,sum(case when D2.\"Discriminator\"='SalesOrder'  AND " + subQuery + " then 1 else 0 end)  as ActiveTotal,0 as LastDayTotal,0 as \"OrderRank\", false as \"HasTransfers\" from \"Tables\" left join \"Documents\" D2 on \"Tables\".\"Id\" =\"SalesOrder_TableId\" left join \"Employees\" E on \"Tables\".\"EmployeeId\" = E.\"Id\" group by \"Tables\".\"Id\",\"Tables\".\"Status\",\"TablePlanId\",\"Tables\".\"EmployeeId\", e.\"Name\"";

            var r = Context.TableFetchModel.FromSqlRaw(sql).ToListAsync();
            // Picks tables whose state disagrees with their orders: Busy with no order in the
            // window, or Free yet still holding an employee.
            var busyTables = r.Result.Where(t => (t.Status == TableStatus.Busy && t.ActiveTotal == 0) || (t.Status == TableStatus.Free && !t.EmployeeId.IsNullOrEmpty())).Select(g => g.Id).ToList();

            // Tracked entities are loaded so the changes below are saved by one SaveChanges.
            var tables = Context.Tables.Where(g => busyTables.Contains(g.Id)).ToList();

            tables.ForEach(g =>
            {
                g.Status = TableStatus.Free;
                g.EmployeeId = null;
                Context.Tables.Update(g);
                // Transfers from or to a freed table are removed along with its assignment.
                Context.TableTransfers.RemoveRange(Context.TableTransfers.Where(e => e.ToTableId == g.Id || e.FromTableId == g.Id));
            });
            // Status, employee and transfer changes for all selected tables are written in a
            // single save.
            Context.SaveChanges();
        }

        /// <summary>
        /// Set SalesDay (Sales night date) to the document date on all closed SalesOrders and Payments that haven't one
        /// </summary>
        public void SetSalesDayIfNull()
        {
            // Runs whenever AutomaticallyCloseOrder has a value, true or false; with no value
            // nothing is updated.
            if (_posConfig.AutomaticallyCloseOrder != null)
            {
                // Fills a missing SalesDay from the document's own Date, for payments and for
                // sales orders whose status is neither 0 nor 6.
                string sql = "update \"Documents\" set \"SalesDay\"=\"Date\" where \"SalesDay\" is null and ((\"Discriminator\"='SalesOrder' and \"Status\"!=0 and \"Status\"!=6) or (\"Discriminator\"='Payment'))";

                var t = Context.Database.ExecuteSqlRaw(sql);
            }
        }


        public void ChangeTableStatus(Guid tableId, int status, Guid? employeeId)
        {
            // status is written as its integer value; a null or empty employeeId stores SQL null,
            // which releases the table.
            string sql = "update \"Tables\" set \"Status\"=" + status + ", \"EmployeeId\"=" + (!employeeId.IsNullOrEmpty() ? "'" + employeeId + "'" : "null") + " where \"Id\"= '" + tableId.ToString() + "'";

            var t = Context.Database.ExecuteSqlRaw(sql);
        }

        /// <summary>
        /// Open Table Product Timer
        /// </summary>
        /// <param name="tableId">Id of Table</param>
        /// <param name="employeeId">Id of Employee</param>
        /// <returns></returns>
        /// <exception cref="DralazaGeneralException"></exception>
        public object OpenTableProductTimer(Guid tableId, Guid employeeId, string DeviceId, Guid? EmployeeClockTimeId)
        {
            // Find may return the tracked entity, so the Status and EmployeeId changes below apply
            // to it directly.
            var table = Context.Tables.Find(tableId);
            // A table that already has an employee is refused either way; the message tells
            // whether another employee or the same one holds it.
            if (table != null && table.EmployeeId.HasValue && table.EmployeeId.Value != employeeId)
                throw new DralazaGeneralException("TableIsBusy");

            if (table != null && table.EmployeeId.HasValue && table.EmployeeId.Value == employeeId)
                throw new DralazaGeneralException("TableAlreadyHasOneOrder");


            // Only a table linked to a product can start an order; otherwise the result carries
            // res false and an empty obj.
            if (table != null && table.ProductId != null)
            {
                var prod = Context.Products.AsNoTracking().Include(v => v.Vat).FirstOrDefault(g => g.Id == table.ProductId.Value);
                var so = new SalesOrder();
                so.Id = Guid.NewGuid();
                so.DeviceId = DeviceId;
                so.ClId = EmployeeClockTimeId;
                so.TableId = tableId;
                so.EmployeeId = employeeId;
                // Order number within the current window, also used in the DRAFT code, for example
                // DRAFT#8.
                var number = Number();
                so.Code = $"DRAFT#{number}";
                so.Number = number;
                so.Date = so.LastUpdated = DateTime.Now;
                if (so.Status == DocumentStatus.Ammended) {
                    so.Status = DocumentStatus.Ammended;
                } else {
                    so.Status = DocumentStatus.New;
                }

                // SalesDay is set when AutomaticallyCloseOrder is unset or true.
                if (!_posConfig.AutomaticallyCloseOrder.HasValue || (_posConfig.AutomaticallyCloseOrder.HasValue && _posConfig.AutomaticallyCloseOrder.Value))
                {
                    // The cut line here comes from ClosedTime's time of day when configured, else
                    // 05:30. With ClosedTime 04:00, an order opened at 02:00 gets yesterday as
                    // SalesDay, and one opened at 09:00 gets today.
                    var cutLineHour = DateTime.Today.AddHours(_posConfig.ClosedTime != null ? _posConfig.ClosedTime.Value.TimeOfDay.TotalHours : 5.5);
                    var lastDay = DateTime.Today.AddDays(-1).Date;

                    if (DateTime.Now >= cutLineHour)
                    {
                        so.SalesDay = DateTime.Now.Date;
                    }
                    else
                    {
                        so.SalesDay = lastDay.Date;
                    }
                }

                // Validation of the new order before any row is added.
                so.IsValid(close: false);

                // Single opening item for the table's product at price 0, marked as printed.
                var soi = new SalesOrderItem();
                soi.Id = Guid.NewGuid();
                soi.ProductId = prod.Id;
                soi.SalesOrderId = so.Id;
                soi.DocumentId = so.Id;
                soi.Quantity = 1;
                soi.IndexNumber = 0;
                soi.PricePerUnit = 0;
                soi.IsPrinted = true;
                // Net amount is gross divided by 1 plus the VAT rate; with a gross of 12 and VAT
                // level 20 this gives 12 / 1.2 = 10 and VatAmount 2. With the price of 0 used
                // here, both come out as 0.
                so.SubTotal = soi.PricePerUnit * soi.Quantity / (1 + ((double)prod.Vat.Level / 100));
                so.VatAmount = (soi.PricePerUnit * soi.Quantity) - so.SubTotal;
                soi.LastUpdated = so.Date;
                soi.LastQuantity = 0;
                soi.LastUpdatedQuantity = 0;
                soi.VatId = prod.VatId.Value;

                // The table is claimed in the same save as the order, so it is never marked Busy
                // without its order.
                table.Status = TableStatus.Busy;
                table.EmployeeId = employeeId;
                Context.Tables.Update(table);
                Context.SalesOrders.Add(so);
                Context.SalesOrderItems.Add(soi);
                // res is true when the save wrote at least one row.
                var res = Context.SaveChanges() > 0;

                // obj gives the caller the new order id together with its employee and table.
                return new { res, ex = "TableHasNoProductId", obj = new { id = so.Id, employeid = so.EmployeeId, tableid = so.TableId } };
            }
            else
                return new { res = false, ex = "TableHasNoProductId", obj = new { } };
        }

        /// <summary>
        /// Number of order
        /// </summary>
        /// <returns></returns>
        private int Number()
        {
            // Number is the highest order number in the window plus one, else 1; orders numbered 3
            // and 7 since the cut line give 8.
            var cutLineHour = DateTime.Today.AddHours(5.5);
            var lastDay = DateTime.Today.AddDays(-1).AddHours(5.5);

            if (DateTime.Now >= cutLineHour)
            {

                var numbers = Context.SalesOrders.Where(e => e.Date >= cutLineHour).Select(e => e.Number).ToList();

                if (numbers.Any())
                    return numbers.Max() + 1;
            }
            else
            {
                // Before the cut line, numbering continues from orders dated between 05:30
                // yesterday and 05:30 today.
                var numbers = Context.SalesOrders.Where(e => (e.Date >= lastDay) && e.Date <= cutLineHour).Select(e => e.Number).ToList();

                if (numbers.Any())
                    return numbers.Max() + 1;
            }

            // No order in the window yet, so numbering starts again at 1.
            return 1;
        }
    }
}
