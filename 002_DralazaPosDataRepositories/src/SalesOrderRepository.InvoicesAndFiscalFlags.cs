/*
 * Lists and updates sales orders through the shared Context and runs raw PostgreSQL reports over
 * the Documents and DocumentItems tables. The list covers the current service day, filtered by
 * seat status, and the reports cover ingredients, product types and related orders. Regular
 * invoice numbers are yearly: RegularInvoiceNumber works out the next one,
 * RegularInvoiceGenerateOrGetNumber returns a stored number or that next value without saving it,
 * and updateRegularInvoiceNumber saves it under a PostgreSQL advisory lock. Most entity updates
 * follow one pattern: change fields, Attach inside an empty catch, Update, then SaveChanges,
 * returning whether any row was written. Report methods map raw SQL rows onto report models
 * through FromSqlRaw with AsNoTracking.
 */
using Microsoft.EntityFrameworkCore;
using Npgsql;
using Dralaza.Pos.Data.MessageBroker;
using Dralaza.Pos.Data.MessageBroker.Models;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Entities.Contracts;
using Dralaza.Pos.Entities.Reports;
using Dralaza.Pos.Framework;
using Dralaza.Pos.Framework.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dralaza.Pos.Data.Repositories
{
    public partial class SalesOrderRepository : GenericRepository<SalesOrder>, ISalesOrderRepository
    {
        public IQueryable<SalesOrder> GetOrders(Guid? tableId, Guid? employeeId, int filter)
        {           
            List<SalesOrder> result;

            // The service day starts at 05:30 (5.5 hours after midnight), so orders taken after
            // midnight still belong to the previous day's list.
            DateTime cutLineHour = DateTime.Today.AddHours(5.5);
            DateTime lastDayDate = DateTime.Today.AddDays(-1).Date.AddHours(5.5);

            // At 10:00 on day D this branch returns orders from D 05:30 onward; at 03:00 on day D
            // the else branch returns orders from D-1 05:30 up to D 05:30.
            if (DateTime.Now >= cutLineHour)
            {
                // When tableId.IsNullOrEmpty() is true the table condition is dropped. Confirmed
                // leaves out Annulled, Preorder and WaitingConfirmation; Paid leaves out Annulled
                // and WaitingPayment; Annulled keeps only annulled orders; any other filter value
                // makes the condition false, so the list is empty.
                result = Context.SalesOrders.OrderBy(e => e.Number).Where(e => e.Date >= cutLineHour && (tableId.IsNullOrEmpty() ? true : e.TableId == tableId) && (filter == (int)SeatStatusFilter.Confirmed ? e.Status != DocumentStatus.Annulled && e.Status != DocumentStatus.Preorder && e.Status != DocumentStatus.WaitingConfirmation :
                    filter == (int)SeatStatusFilter.Paid ? e.Status != DocumentStatus.Annulled && e.Status != DocumentStatus.WaitingPayment :
                    filter == (int)SeatStatusFilter.Annulled ? e.Status == DocumentStatus.Annulled : false))
                   .Include(g => g.Table).Include(e => e.Employee)
                       .Include(g => g.SalesOrderItems).ThenInclude(g => g.Product).ThenInclude(g => g.Vat)
                   .AsNoTracking().ToList();
            }
            else
            {
                // Unlike the other branch, this query is tracked.
                result = Context.SalesOrders.OrderBy(e => e.Number).Where(e => e.Date >= lastDayDate && e.Date <= cutLineHour && (tableId.IsNullOrEmpty() ? true : e.TableId == tableId) && (filter == (int)SeatStatusFilter.Confirmed ? e.Status != DocumentStatus.Annulled && e.Status != DocumentStatus.Preorder && e.Status != DocumentStatus.WaitingConfirmation :
                    filter == (int)SeatStatusFilter.Paid ? e.Status != DocumentStatus.Annulled && e.Status != DocumentStatus.WaitingPayment :
                    filter == (int)SeatStatusFilter.Annulled ? e.Status == DocumentStatus.Annulled : false))
                   .Include(g => g.Table).Include(e => e.Employee)
                       .Include(g => g.SalesOrderItems).ThenInclude(g => g.Product).ThenInclude(g => g.Vat)
                   .ToList();

            }

            // The loaded item collection on each order is replaced by one without combo items,
            // sorted by IndexNumber, after the query has run.
            result.ForEach(g => g.SalesOrderItems = g.SalesOrderItems.Where(soi => !soi.IsComboItem).OrderBy(soi => soi.IndexNumber));

            // The result is already in memory, so any operators a caller adds to this IQueryable
            // run over the list, not in the database.
            return result.AsQueryable();
        }

        /// <summary>
        /// Nothing is written here. Without a stored number the caller gets the next free value for
        /// the year, which is only saved through updateRegularInvoiceNumber.
        /// </summary>
        public int RegularInvoiceGenerateOrGetNumber(Guid documentId)
        {

            var regularInvoiceNumber = Context.SalesOrders.Where(k => k.Id.Equals(documentId)).Select(k => k.RegularInvoiceNumber).FirstOrDefault();

            if (regularInvoiceNumber.HasValue)
            {
                return regularInvoiceNumber.Value;
            }
            else
            {
                var invoicenumber = RegularInvoiceNumber();               
                return invoicenumber;

            }

        }
        public int RegularInvoiceNumber()
        {
            // Numbering restarts every year. An order counts toward a year by its SalesDay when
            // set, otherwise by its Date. If this year's highest number is 41 the result is 42.
            // With none yet, DefaultIfEmpty(0) gives 0 and the result is 1.
            var year = DateTime.Now.Year;
            // The maximum is read and incremented without a lock here. updateRegularInvoiceNumber
            // takes a lock, so two terminals saving numbers at once do not get the same one.
            var rresult = Context.SalesOrders
                .Where(k => k.RegularInvoiceNumber.HasValue && (k.SalesDay.HasValue ? k.SalesDay.Value.Year : k.Date.Value.Year) == year)
                .Select(k => k.RegularInvoiceNumber.HasValue ? k.RegularInvoiceNumber.Value : 0).ToList().DefaultIfEmpty(0).Max();
            return rresult + 1;
        }
        public bool UpdateToBankFiscalOrder(Guid DocumentId, Guid BankId)
        {
            // Only the first payment found for the document is changed.
            var payment = Context.Payments.FirstOrDefault(g => g.DocumentId == DocumentId);
            if (payment == null)
            {
                // The message key lets callers tell a missing payment apart from a save that wrote
                // nothing.
                throw new Framework.Exceptions.DralazaGeneralException("PaymentDoesNotExist");
            }

            payment.PaymentMethod = PaymentMethod.Bank;
            payment.BankId = BankId;

            // The payment was loaded by this context, so it is normally already tracked. Any
            // exception from Attach is ignored, and Update then marks the whole entity as
            // modified.
            try
            {
                Context.Payments.Attach(payment);
            }
            catch
            {
            }
            Context.Payments.Update(payment);
            // True when at least one row was saved.
            bool result = Context.SaveChanges() > 0;
            return result;
            
        }
        public bool UpdateIssuedFiscal(SalesOrder salesOrder)
        {

            // With a null order nothing is marked, but SaveChanges still runs and writes any other
            // pending changes in the context.
            if (salesOrder != null)
            {
                salesOrder.IssuedFiscal = true;
                try
                {
                    Context.SalesOrders.Attach(salesOrder);
                }
                catch
                {
                }
                Context.SalesOrders.Update(salesOrder);


            }

            return Context.SaveChanges() > 0;
        }


        public object SalesByIngredientsReport(List<string> ingredients, bool issuedFiscal, DateTime from, DateTime to)
        {
            // An empty ingredients list turns the CASE into ELSE TRUE, so no product filter
            // applies. Otherwise a row matches when the item product or its combo parent is in the
            // array. Because pp.Name must not be null, only ingredient items that have a combo
            // parent are counted. Quantity is the parent quantity times the item quantity: a combo
            // sold twice with an ingredient quantity of 3 gives 6. Value uses the same sum.
            string query = $@"select distinct CONCAT(pp.""Name"",' (',p.""Name"",')')as ""Name"", Sum(COALESCE(dip.""Quantity"",1)*di.""Quantity"") as Value, pu3.""Name"" as ""Unit"", p.""Price"" as ""Price"", Sum(COALESCE(dip.""Quantity"",1)*di.""Quantity"") as ""Quantity"", CONCAT(ppc.""Name"",' (',pc.""Name"",')') as ""Category"", pc.""CategoryType"", COALESCE(dip.""VoucherValue"",0) as ""Discount"", d.""DeliveryType"" from ""DocumentItems"" as di inner join ""Documents"" as d on d.""Id"" = di.""DocumentId"" left join ""DocumentItems"" as dip on di.""ComboParentId"" = dip.""Id"" left join ""Products"" as pp on dip.""ProductId"" = pp.""Id"" inner join ""Products"" as p on di.""ProductId"" = p.""Id"" left join ""ProductUnits"" as pu2 on pp.""UnitId"" = pu2.""Id"" LEFT JOIN ""ProductUnits"" as pu3 on p.""UnitId"" = pu3.""Id"" LEFT JOIN ""ProductCategories"" as ppc on pp.""CategoryId"" = ppc.""Id"" INNER JOIN ""ProductCategories"" as pc on p.""CategoryId"" = pc.""Id"" WHERE CASE WHEN {(ingredients.Count() > 0 ? "TRUE" : "FALSE")} = TRUE THEN (p.""Id"" = ANY(CAST(@ingredients AS uuid[])) OR  pp.""Id"" = ANY(CAST(@ingredients AS uuid[]))) ELSE TRUE END  AND d.""Date"" >= '{from.ToString("yyyy-MM-dd HH:mm:ss.fff")}' AND d.""Date"" <= '{to.ToString("yyyy-MM-dd HH:mm:ss.fff")}' and pp.""Name"" is  not  null and p.""Ingredient""=true {(issuedFiscal ? $" AND d.\"IssuedFiscal\"  " : "")} group by p.""Id"",pp.""Name"",""Unit"",p.""Price"", CONCAT(ppc.""Name"",' (',pc.""Name"",')'), pc.""CategoryType"", dip.""VoucherValue"", d.""DeliveryType"" ";
            // The ingredient ids travel as one array parameter that the SQL casts to uuid[].
            var Result = Context.IngredientReportModel.FromSqlRaw(query, new NpgsqlParameter("ingredients", ingredients.ToArray())).AsNoTracking().ToList();
            return Result;
        }


        public List<NameValueModel> AggregateSalesByProductType(Guid employeeId, Guid clId, DateTime from, DateTime to)
        {

            // Totals Quantity times PricePerUnit per product category type, leaving out combo
            // items and staff or damaged orders. A document with no pmnt row has a null
            // PaymentMethod, so the NOT IN test drops it. The date pair passes if either Date or
            // LastUpdated falls on each side of the range. Through the OR, orders with a matching
            // ClId are kept at any date, but the employee and flag conditions still apply.
            string query = $@"select CAST ( pc.""CategoryType"" AS text )  as ""Name"", sum(di.""Quantity""*di.""PricePerUnit"") as ""Value""  from ""Documents"" as d  inner join ""DocumentItems"" as di on d.""Id"" = di.""DocumentId""  inner join ""Products"" as p on di.""ProductId"" =p.""Id""  inner join ""ProductCategories"" as pc on p.""CategoryId"" = pc.""Id""  left join ""Documents"" as pmnt on d.""Id"" = pmnt.""DocumentId""  WHERE d.""SalesOrder_EmployeeId"" = '{employeeId.ToString()}' AND pmnt.""PaymentMethod"" not in ({((int)PaymentMethod.Staff)}) and di.""IsComboItem""=false AND (d.""StaffFlag"" is null OR d.""StaffFlag"" = false) AND (d.""DamagedFlag"" is null OR d.""DamagedFlag"" = false)  AND ((d.""Date"" >= '{from.ToString("yyyy-MM-dd HH:mm:ss.fff")}' OR d.""LastUpdated"" >= '{from.ToString("yyyy-MM-dd HH:mm:ss.fff")}' ) AND ( d.""Date"" <= '{to.ToString("yyyy-MM-dd HH:mm:ss.fff")}' OR  d.""LastUpdated"" <= '{to.ToString("yyyy-MM-dd HH:mm:ss.fff")}' ) OR d.""ClId"" = '{clId.ToString()}') group by pc.""CategoryType"" ";
            var Result = Context.NameValueModel.FromSqlRaw(query).AsNoTracking().ToList();

            return Result;
        }
        /// <summary>
        /// Actualiza el consecutivo de factura regular
        /// </summary>
        /// <param name="documentId">Identificador del documento</param>
        public bool updateRegularInvoiceNumber(Guid documentId)
        {
            // The number is assigned only once. If the order already has a number, or is not
            // found, the method returns false. The transaction lock makes other terminals wait
            // until this number is saved before they read the highest one.
            using var transaction = Context.Database.BeginTransaction();
            // The lock is keyed on a hash of a fixed name and is released when the transaction
            // commits or rolls back. The false paths never commit, so disposing the transaction
            // rolls it back and frees the lock.
            Context.Database.ExecuteSqlRaw("select pg_advisory_xact_lock(hashtext('RegularInvoiceNumber'))");
            var document = Context.SalesOrders.FirstOrDefault(g => g.Id.Equals(documentId));
            if (document != null)
            {
                if (!document.RegularInvoiceNumber.HasValue)
                {
                    // The highest number is read only after the lock is held, so it includes
                    // numbers that other terminals have already committed.
                    document.RegularInvoiceNumber = RegularInvoiceNumber();
                    try
                    {
                        Context.SalesOrders.Attach(document);
                    }
                    catch
                    {
                    }
                    Context.SalesOrders.Update(document);
                    var saved = Context.SaveChanges() > 0;
                    transaction.Commit();
                    return saved;
                }
            }
            return false;
        }

        public List<SalesOrdersRelationModel> SalesOrdersRelationList(DateTime? date, string SearchValue)
        {

            // A null date or DateTime.MinValue falls back to today.
            DateTime ClosedCashDate = DateTime.Today.Date;
            if (date != null && date != DateTime.MinValue)
            {
                ClosedCashDate = date.Value.Date;
            }

            var SearchQuery = "";
            var parameters = new List<object>();

            // Only the literal text "null" skips the search. A real null still adds the condition,
            // with an empty search value.
            if (SearchValue != "null")
            {
                // The search matches the employee name in any case, or any part of the table
                // number as text.
                SearchQuery = " AND ((LOWER(E.\"Name\") LIKE LOWER('%' || @searchValue || '%')  or CAST(T.\"Number\" as TEXT) LIKE ('%' || @searchValue || '%'))) ";
                parameters.Add(new NpgsqlParameter("searchValue", SearchValue ?? string.Empty));
            }


            // Groups one calendar day's sales orders, from 00:00:00 to 23:59:59, by relation,
            // table and employee. Status values 0 and 6 and staff or damaged orders are excluded.
            // HAVING keeps only relations with more than one order, and OrderIds holds their
            // distinct ids joined by commas.
            string Query = "select d.\"OrdersRelationId\", count(d.*) as \"NumberOrders\", SUM(d.\"SubTotal\" + d.\"VatAmount\") as \"Total\",T.\"Number\" as \"TableNumber\", E.\"Name\" as \"EmployeeName\", Min(d.\"Date\") as \"MinDate\", Max(d.\"LastUpdated\") as \"MaxDate\", array_to_string(array_agg(distinct d.\"Id\"),',') AS \"OrderIds\" from \"Documents\" as d inner join \"Tables\" T on d.\"SalesOrder_TableId\" = T.\"Id\" inner join \"Employees\" E on d.\"SalesOrder_EmployeeId\" = E.\"Id\" where d.\"Discriminator\" = 'SalesOrder' and d.\"OrdersRelationId\" is not null and d.\"Status\" != 0 and d.\"Status\" != 6  and (d.\"DamagedFlag\"=false or d.\"DamagedFlag\" is null) and (d.\"StaffFlag\"=false or d.\"StaffFlag\" is null)  and d.\"Date\">='" + ClosedCashDate.ToString("yyyy-MM-dd") + " 00:00:00' AND d.\"Date\"<='" + ClosedCashDate.ToString("yyyy-MM-dd") + " 23:59:59' " + SearchQuery + "group by d.\"OrdersRelationId\",  T.\"Number\", E.\"Name\" having count(d.*) > 1";

            var result = Context.SalesOrdersRelationModel.FromSqlRaw(Query, parameters.ToArray()).AsNoTracking().ToList();
            return result;
        }

        public List<SalesOrdersRelationItemsModel> SalesOrdersRelationItemsList(Guid SalesOrderRelationsId)
        {

            // Adds up non-combo item quantities per product across every document in the relation,
            // with no date limit.
            string Query = "select di.\"ProductId\", P.\"Name\" as \"ProductName\", sum(di.\"Quantity\") as \"Quantity\" from \"DocumentItems\" di inner join \"Documents\" d on d.\"Id\" = di.\"DocumentId\" inner join \"Products\" P on di.\"ProductId\" = P.\"Id\" where d.\"OrdersRelationId\" = '" + SalesOrderRelationsId.ToString() + "' and di.\"IsComboItem\"=false group by di.\"ProductId\", P.\"Name\" ";

            var result = Context.SalesOrdersRelationItemsModel.FromSqlRaw(Query).AsNoTracking().ToList();
            return result;
        }


        public bool UpdateSalesOrderDuePayment(Guid id, double payment)
        {

            var SalesOrder = Context.SalesOrders.FirstOrDefault(g => g.Id.Equals(id));

            if (SalesOrder != null)
            {

                // The given amount replaces the stored value and is not added to it.
                SalesOrder.DuePaymentPayed = payment;
                try
                {
                    Context.SalesOrders.Attach(SalesOrder);
                }
                catch
                {
                }
                Context.SalesOrders.Update(SalesOrder);
                return Context.SaveChanges() > 0;



            }
            // False when no order has this id.
            return false;

        }
        public void UpdateIssuedFiscalCopy(Guid documentId)
        {
            // This runs directly in the database, so an order already tracked by this context
            // keeps its old flag value in memory.
            String Query = "update \"Documents\" set \"IssuedFiscalCopy\"=true where \"Id\"='" + documentId.ToString() + "'";
            Context.Database.ExecuteSqlRaw(Query);
        }
        public void UpdateIssuedTotalOrdersInvoice(List<Guid> documentIds)
        {
            // Every listed id is quoted into one IN list and all of them are flagged in a single
            // statement.
            String Query = "update \"Documents\" set \"IssuedTotalOrdersInvoice\"=true where \"Id\" in(" + string.Join(",", documentIds.Select(id => $"'{id}'")) + ")";
            Context.Database.ExecuteSqlRaw(Query);
        }
    }
}
