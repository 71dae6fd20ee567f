/*
 * Data-access queries for sales orders: closing a table's orders and freeing the table, staff meal
 * totals against a limit, syncing paid orders for export, damaged-order listings, and assigning
 * and reporting sales days. Most methods send raw SQL through the shared EF Core context and map
 * rows onto keyless models or count affected rows. Freeing a table runs three steps in order: a
 * bulk document update, a reservation update, then a tracked table update. The sales-day methods
 * return the refreshed list of orders still lacking a sales day.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.MessageBroker.Models;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using ProductItem = Dralaza.Pos.Data.MessageBroker.Models.ProductItem;

namespace Dralaza.Pos.Data.Repositories
{
    public partial class SalesOrderRepository : GenericRepository<SalesOrder>, ISalesOrderRepository
    {
        /// <summary>
        /// Returns true only when the bulk update touches at least one row; the table and its
        /// reservations change only in that case.
        /// </summary>
        public bool FinishOrdersAndFreeTable(Guid tableId)
        {

            // The business day starts at 05:30, so an order placed just after midnight still
            // belongs to the previous day.
            var today = DateTime.Today.AddHours(5.5);
            var yesterday = DateTime.Today.AddDays(-1).Date.AddHours(5.5);

            var date = "";
            // At 10:00 the window is from today 05:30 onward; at 03:00 it is yesterday 05:30 to
            // today 05:30.
            if (DateTime.Now >= today)
            {
                date = $" \"Date\">= '{today.ToString("yyyy-MM-dd HH:mm:ss.fff")}' ";
            }
            else
            {
                date = $" \"Date\"<= '{today.ToString("yyyy-MM-dd HH:mm:ss.fff")}' AND \"Date\">=  '{yesterday.ToString("yyyy-MM-dd HH:mm:ss.fff")}' ";
            }

            // Rows already Closed match the status filter too, so a table whose orders were all
            // closed earlier still counts as updated and is freed again. The table id is bound as
            // parameter {0}, while the date window and status values are written into the text.
            var sqlQuery = $"update \"Documents\" set \"Status\"={(int)DocumentStatus.Closed} where \"SalesOrder_TableId\"= {{0}} AND {date}AND (\"Status\"={(int)DocumentStatus.Printed} OR \"Status\"={(int)DocumentStatus.Issued} OR \"Status\"={(int)DocumentStatus.Closed})";
            var result = Context.Database.ExecuteSqlRaw(sqlQuery, tableId);
            if (result > 0)
            {
                // Reservations are finished through the same table and date window before the
                // table row is reset.
                FinishReservation(tableId);
                var table = Context.Tables.FirstOrDefault(g => g.Id == tableId);
                // Clearing both the foreign key and the navigation property stops a loaded
                // Employee from re-linking the table when it is saved.
                table.EmployeeId = null;
                table.Employee = null;
                table.Status = TableStatus.Free;
                Context.Tables.Update(table);
                Context.SaveChanges();
            }
            return result > 0;
        }
        /// <summary>
        /// Uses the same 05:30 window as the caller, applied to the joined document's Date, and
        /// only moves reservations whose status is 0 or 1.
        /// </summary>
        private void FinishReservation(Guid tableId)
        {
            var today = DateTime.Today.AddHours(5.5);
            var yesterday = DateTime.Today.AddDays(-1).Date.AddHours(5.5);

            var date = "";
            if (DateTime.Now >= today)
            {
                date = $" d.\"Date\">= '{today.ToString("yyyy-MM-dd HH:mm:ss.fff")}' ";
            }
            else
            {
                date = $" d.\"Date\"<= '{today.ToString("yyyy-MM-dd HH:mm:ss.fff")}' AND d.\"Date\">=  '{yesterday.ToString("yyyy-MM-dd HH:mm:ss.fff")}' ";
            }

            // The FROM join with Documents limits the update to reservations linked to this
            // table's documents in the window.
            var sqlQuery = $"UPDATE \"Reservations\" AS r SET \"Status\" = 3 FROM \"Documents\" AS d WHERE r.\"Id\" = d.\"ReservationId\" AND d.\"SalesOrder_TableId\" = {{0}}  AND {date}and (r.\"Status\"=0 or r.\"Status\"=1)";
            Context.Database.ExecuteSqlRaw(sqlQuery, tableId);
        }
        /// <summary>
        /// Returns null when the employee has no matching staff orders, because FirstOrDefault gets
        /// no grouped row.
        /// </summary>
        public StaffOrderLimitModel GetStaffOrders(Guid employeeId, Guid? documentId)
        {
            // A null or empty Guid means nothing is excluded, so no {1} placeholder is added and
            // only one parameter is passed.
            var excludeDocument = documentId != null && documentId != Guid.Empty;
            // Totals staff-flagged orders, gross of VAT, placed since the clock-in of each open
            // clock time (Status false). The excluded id lets the caller check a limit without
            // counting the order being edited.
            string query = $"select SUM(d.\"SubTotal\"+d.\"VatAmount\") as \"Total\", e.\"FoodLimit\" from \"Documents\" as d inner join \"EmployeeClockTimes\" as ec on ec.\"EmployeeId\" = d.\"SalesOrder_EmployeeId\" and ec.\"Status\" = false inner join \"Employees\" as e on e.\"Id\" = d.\"SalesOrder_EmployeeId\" where d.\"Discriminator\" = 'SalesOrder' and d.\"SalesOrder_EmployeeId\" = {{0}} {(excludeDocument ? "and d.\"Id\" != {1} " : "")}and d.\"Date\" >= ec.\"ClockInTime\" and d.\"StaffFlag\" = true group by e.\"Id\", e.\"FoodLimit\" ";

            var parameters = new List<object> { employeeId };
            if (excludeDocument)
            {
                parameters.Add(documentId.Value);
            }

            return Context.StaffOrderLimitModel.FromSqlRaw(query, parameters.ToArray()).AsNoTracking().FirstOrDefault();
        }

        /// <summary>
        /// Returns null rather than throwing when the query or materialisation fails.
        /// </summary>
        public IEnumerable<OrderSyncModel> GetOrderSync(DateTime From, DateTime To, Guid OrganizationalUnitId, Guid TenantId)
        {
            IEnumerable<OrderSyncModel> result;
            try
            {
                // The code "P-42" becomes order number 42. Price is net of VAT: a PricePerUnit of
                // 12 at a Level of 20 gives 12 / 1.2 = 10. Each item joins one row, so an order
                // with three items returns three flat rows.
                var sql = $"select \"Documents\".\"Id\",cast(replace(\"Documents\".\"Code\",'P-','') as numeric) as \"OrderNumber\",(\"PaymentMethod\" = 3) as \"IsFree\", \"BankId\",\"Date\", \"DocumentItems\".\"Id\" as \"ItemId\", \"ProductId\",\"Vats\".\"Level\" as \"Vat\",  \"Quantity\",(\"PricePerUnit\"/(1.0+\"Level\"/100.0)) as \"Price\", \"Name\"   from \"Documents\" inner join \"DocumentItems\" on \"Documents\".\"DocumentId\" = \"DocumentItems\".\"DocumentId\"   inner join \"Products\" on \"DocumentItems\".\"ProductId\" = \"Products\".\"Id\"   inner join \"Vats\" on \"DocumentItems\".\"VatId\" = \"Vats\".\"Id\"   where \"Documents\".\"Discriminator\"='Payment' AND \"Date\" >= '{From.ToString("yyyy-MM-dd HH:mm:ss.fff")}' AND \"Date\" <= '{To.ToString("yyyy-MM-dd HH:mm:ss.fff")}'";

                // Grouping runs in memory after ToList and folds the flat rows back into one model
                // per document, with its items nested.
                result = Context.OrderSyncModelFlat.FromSqlRaw(sql).AsNoTracking().ToList().GroupBy(g => new
                {
                    g.Id,
                    g.BankId,
                    g.Date,
                    g.IsFree,
                    g.OrderNumber
                }).Select(g => new OrderSyncModel
                {
                    Id = g.Key.Id,
                    BankId = g.Key.BankId,
                    Date = g.Key.Date,
                    IsFree = g.Key.IsFree,
                    OrderNumber = g.Key.OrderNumber,
                    OrganizationalUnitId = OrganizationalUnitId,
                    TenantId = TenantId,
                    Items = g.Select(i => new ProductItem
                    {
                        Id = i.ItemId,
                        Name = i.Name,
                        Price = i.Price,
                        ProductId = i.ProductId,
                        Quantity = i.Quantity,
                        Vat = i.Vat
                    })
                });

            }
            catch (Exception)
            {
                // Swallows every exception, so callers must handle a null result.
                result = null;
            }

            return result;
        }


        public List<SalesOrderFetchModel> GetDamagedOrders(Guid employeeId)
        {
            // Lists the employee's damaged orders updated since an open clock-in, newest first.
            // Columns this screen does not need are selected as null so the shape fits
            // SalesOrderFetchModel.
            var sql = "select d.\"Id\", d.\"SalesOrder_EmployeeId\" AS EmployeeId,E.\"Name\" as \"EmployeeName\", t.\"Number\" as \"TableNumber\", t.\"Id\" as \"TableId\", t.\"IdentifierCode\", t.\"SpotId\", d.\"IntegrationResponseId\", d.\"Code\", d.\"Number\", d.\"Date\",d.\"IssuedFiscal\",d.\"Status\",d.\"SubTotal\",d.\"VatAmount\", COALESCE(d.\"LastUpdated\", d.\"Date\") as \"LastUpdated\", d.\"DeliveryClientId\", d.\"DeliveryCompleted\", d.\"DeliveryType\", d.\"DeliveryEmployeeId\", null as \"DeliveryEmployeeName\",null as \"DeliveryClientName\", null as \"Address\", null as \"Telephone\", d.\"ClientId\", d.\"DamagedFlag\", d.\"ReturnFlag\", d.\"StaffFlag\", d.\"ApprovedBy\", d.\"InvoiceClientId\", null as \"BankName\", null as \"PaymentMethod\", null as \"TotalCardPayed\", d.\"OrdersRelationId\", d.\"ClId\", d.\"ReservationId\", d.\"IssuedTotalOrdersInvoice\" from \"Documents\" d inner join \"Employees\" E on d.\"SalesOrder_EmployeeId\" = E.\"Id\" inner join \"EmployeeClockTimes\" as EC on EC.\"EmployeeId\"=E.\"Id\" and EC.\"Status\"=false left join \"Tables\" T on d.\"SalesOrder_TableId\" = T.\"Id\" where d.\"Discriminator\"='SalesOrder' AND d.\"DamagedFlag\"=true AND d.\"LastUpdated\" >= ec.\"ClockInTime\" and d.\"SalesOrder_EmployeeId\"={0} ORDER BY d.\"LastUpdated\" DESC ";
            return Context.SalesOrderFetchModel.FromSqlRaw(sql, employeeId).AsNoTracking().ToList();
        }

        /// <summary>
        /// With neither bound, the update stamps every SalesOrder and Payment document, including
        /// ones that already have a sales day.
        /// </summary>
        public object UpdateSalesDay(DateTime salesDay, DateTime? From, DateTime? To)
        {
            var date = "";
            // Both bounds are inclusive; either one alone gives an open-ended range.
            if (To.HasValue && From.HasValue)
            {
                date = $" AND \"Date\"<= '{To.Value.ToString("yyyy-MM-dd HH:mm:ss.fff")}' AND \"Date\">=  '{From.Value.ToString("yyyy-MM-dd HH:mm:ss.fff")}' ";
            }
            else if (From.HasValue)
            {
                date = $" AND \"Date\">= '{From.Value.ToString("yyyy-MM-dd HH:mm:ss.fff")}' ";
            }
            else if (To.HasValue)
            {
                date = $" AND \"Date\"<= '{To.Value.ToString("yyyy-MM-dd HH:mm:ss.fff")}' ";
            }
            var sqlQuery = $"update \"Documents\" set \"SalesDay\"='{salesDay.ToString("yyyy-MM-dd HH:mm:ss.fff")}' where (\"Discriminator\" ='SalesOrder'OR \"Discriminator\" ='Payment' ) " + date;

            var result = Context.Database.ExecuteSqlRaw(sqlQuery);


            // Zero affected rows is reported as a bad request, so an empty date range fails
            // instead of returning quietly.
            if (!(result > 0))
            {
                throw new DralazaPosBadRequestException("Shenimet nuk u ruajten");
            }
            return GetOrdersWithoutSalesDay();
        }
        /// <summary>
        /// Groups non-damaged, non-staff orders with no sales day by calendar date, newest first.
        /// It returns anonymous objects with Day, value and count.
        /// </summary>
        public object GetOrdersWithoutSalesDay()
        {
            // Filtering runs in the database, while grouping and summing run in memory after
            // ToList.
            return Context.SalesOrders.Where(k => k.SalesDay == null && (k.DamagedFlag == false || k.DamagedFlag == null) && (k.StaffFlag == false || k.StaffFlag == null)).ToList().GroupBy(x =>
                                  x.Date.Value.Date
                          ).Select(x => new
                          {
                              Day = x.Key,
                              value = x.Sum(g => g.Total),
                              count = x.Count(),
                          }).OrderByDescending(g => g.Day).ToList();

        }

        /// <summary>
        /// A negative limit returns every day after the offset; otherwise limit caps the page size.
        /// </summary>
        public List<SalesDayReportModel> GetOrdersSalesDay(int limit, int offset, bool fiscal = false)
        {
            var result = new List<SalesDayReportModel>();
            if (limit < 0)
            {
                // An order with several payments appears once per payment in the join, so grouping
                // by Id and taking the first keeps each order once in Count and Value. In fiscal
                // mode an order counts if any of its payments is by card or the order was issued
                // fiscally. Promotional payments are excluded.
                result = Context.SalesOrders.Join(Context.Payments, k => k.Id, payment => payment.DocumentId, (k, payment) => new { k, payment }).Where(h => h.k.SalesDay != null &&
            (fiscal ? h.payment.PaymentMethod == PaymentMethod.Card || h.k.IssuedFiscal == true : true) &&
            h.payment.PaymentMethod != PaymentMethod.Promocion && (h.k.DamagedFlag == false || h.k.DamagedFlag == null)
             && (h.k.StaffFlag == false || h.k.StaffFlag == null))
            .Select(h => h.k).ToList().GroupBy(o => o.Id).Select(o => o.First()).GroupBy(x =>
                                  x.SalesDay.Value.Date
                          ).Select(x => new SalesDayReportModel
                          {
                              Value = x.Sum(g => g.Total),
                              Count = x.Count(),
                              Date = x.Key,

                          }).OrderByDescending(g => g.Date).Skip(offset).ToList();
                return result;
            }
            else
            {

                // Same query as the negative-limit branch, with Take(limit) added after Skip.
                return Context.SalesOrders.Join(Context.Payments, k => k.Id, payment => payment.DocumentId, (k, payment) => new { k, payment }).Where(h => h.k.SalesDay != null &&
            (fiscal ? h.payment.PaymentMethod == PaymentMethod.Card || h.k.IssuedFiscal == true : true) &&
            h.payment.PaymentMethod != PaymentMethod.Promocion && (h.k.DamagedFlag == false || h.k.DamagedFlag == null)
             && (h.k.StaffFlag == false || h.k.StaffFlag == null))
            .Select(h => h.k).ToList().GroupBy(o => o.Id).Select(o => o.First()).GroupBy(x =>
                                  x.SalesDay.Value.Date
                          ).Select(x => new SalesDayReportModel
                          {
                              Value = x.Sum(g => g.Total),
                              Count = x.Count(),
                              Date = x.Key,

                          }).OrderByDescending(g => g.Date).Skip(offset).Take(limit).ToList();
            }
        }

        /// <summary>
        /// Clears the damaged flag on the document and on every document whose DocumentId points to
        /// it, then returns the refreshed list of orders without a sales day.
        /// </summary>
        public object RefuseDamage(Guid DocumentId)
        {
            var sqlQuery = "update \"Documents\" set \"DamagedFlag\"=false where (\"Id\" ={0} OR \"DocumentId\" ={0} )";
            var result = Context.Database.ExecuteSqlRaw(sqlQuery, DocumentId);


            // Zero affected rows means no document matched the id, and this is reported as a bad
            // request.
            if (!(result > 0))
            {
                throw new DralazaPosBadRequestException("Shenimet nuk u ruajten");
            }
            return GetOrdersWithoutSalesDay();
        }
    }
}
