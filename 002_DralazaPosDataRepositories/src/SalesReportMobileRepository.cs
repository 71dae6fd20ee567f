/*
 * Builds the mobile reporting and table-view data by composing raw PostgreSQL text, running it
 * through EF Core FromSqlRaw against keyless result sets on the shared Context, and reshaping the
 * rows in memory into typed models or anonymous objects. The time-series methods pick a date_trunc
 * granularity from how far apart the start and end dates are, and return the matching Interval
 * code with the rows. A BySalesDay flag switches the filtered date column by string replacement.
 * Order lists come back as flat joined rows, which are grouped by document Id into orders with
 * nested items. A few helpers read configuration, roles and the server data directory, and one
 * writes PosValue.
 */
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Entities.Reports;
using Dralaza.Pos.Framework.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Threading.Tasks;

namespace Dralaza.Pos.Data.Repositories
{
    /// <summary>
    /// Every method queries Context, inherited from GenericRepository, directly instead of going
    /// through the SalesOrder-typed base members. Column aliases in each SQL string must match the
    /// property names of the result type they are read into, because FromSqlRaw maps columns by
    /// name.
    /// </summary>
    public class SalesReportMobileRepository : GenericRepository<SalesOrder>, ISalesReportMobileRepository
    {
        /// <summary>
        /// Hands the context to the base class, which exposes it as Context for every query below.
        /// </summary>
        public SalesReportMobileRepository(PosDbContext context) : base(context)
        {
        }

        /// <summary>
        /// Sums stock quantity per product from the latest closed stock reset up to toDate. The
        /// result is a composable, not yet executed query, so every enumeration sends the SQL to
        /// the database again.
        /// </summary>
        public IQueryable<StockReportMobile> StockReportMobile(DateTime toDate)
        {
            // Only closed resets on or before toDate's day count. The dates are pulled into memory
            // and DefaultIfEmpty(DateTime.MinValue) supplies a value when there are none, so Max
            // returns MinValue and the lower bound admits every stock row. Without it, Max on an
            // empty sequence of DateTime throws InvalidOperationException.
            var MaxStockReset = Context.StockReset.Where(g => g.Date.Date <= toDate.Date && g.Closed).Select(g => g.Date).ToList().DefaultIfEmpty(DateTime.MinValue).Max();
            // Both bounds are inclusive and formatted to the millisecond. The LEFT JOIN keeps
            // products that have no unit, whose Unit is then null. Barcode is coalesced to an
            // empty string, and rows are ordered by the trimmed product name.
            var query = $@"SELECT  ""ProductId"" AS  ""Id"",P.""Name"" as  ""Product"", COALESCE (P.""Barcode"",'') as ""Barcode"",Unit.""Name"" as  ""Unit"", SUM(""Quantity"") as  ""Quantity""  FROM  ""Stocks""
       INNER JOIN  ""Documents"" on  ""Stocks"".""DocumentId"" =  ""Documents"".""Id""
       INNER JOIN   ""Products"" P on  ""Stocks"".""ProductId"" = P.""Id""
       LEFT JOIN  ""ProductUnits"" Unit on P.""UnitId"" = Unit.""Id""
  WHERE  ""Date"" <= '{toDate.ToString("yyyy-MM-dd HH:mm:ss.fff")}'  AND ""Date"" >= '{MaxStockReset.ToString("yyyy-MM-dd HH:mm:ss.fff")}'GROUP BY  ""ProductId"",P.""Name"", Unit.""Name"",P.""Barcode""  ORDER BY trim(P.""Name"")  ";

            // AsNoTracking keeps the keyless rows out of the change tracker. Nothing runs here;
            // the caller's enumeration triggers the query.
            return Context.StockReportMobile.FromSqlRaw(query, new object[] { }).AsNoTracking().AsQueryable();
        }

        /// <summary>
        /// Returns the chosen product, the Interval code, the stock query and a per-bucket quantity
        /// series for that product between the two dates.
        /// </summary>
        public object StockGraphProduct(DateTime StartDate, DateTime EndDate, Guid ProductId)
        {
            int Interval;
            string IntervalQuery;

            // Granularity is chosen by the first matching test: same calendar day gives hour and
            // 0, same month and year gives day and 1, same year gives month and 2, and anything
            // else gives year and 3. For example, a start on the 3rd and an end on the 20th of the
            // same month give day buckets and Interval 1.
            if (StartDate.Date == EndDate.Date)
            {
                IntervalQuery = "hour";
                Interval = 0;
            }
            else if (StartDate.Month == EndDate.Month && StartDate.Year == EndDate.Year)
            {
                IntervalQuery = "day";
                Interval = 1;
            }
            else if (StartDate.Year == EndDate.Year)
            {
                IntervalQuery = "month";
                Interval = 2;
            }
            else
            {
                IntervalQuery = "year";
                Interval = 3;
            }

            // This query is used twice: to pick a default product and as SelectedStock in the
            // result. Each FirstOrDefault call below runs the SQL separately.
            IQueryable<StockReportMobile> stock = StockReportMobile(EndDate);
            // If the extension reports ProductId as unset, the first product of the stock report,
            // alphabetical by trimmed name, becomes the graph subject. If the report is empty,
            // ProductId stays unset and the series below gets no product filter.
            if (ProductId.IsNullOrEmpty())
            {
                if (stock.FirstOrDefault() != null)
                {
                    ProductId = stock.FirstOrDefault().Id;
                }
            }


            // 23.99 hours is 23 h 59 min 24 s, so the upper bound is 23:59:24 on the end day. The
            // lower bound is midnight of the start day.
            DateTime EndDateOffset = EndDate.Date.AddHours(23.99);
            // Quantities are summed per date_trunc bucket of the document Date. The ProductId
            // condition is appended only when a product is set, so an unset id sums every product.
            string query = $@"SELECT date_trunc('{IntervalQuery}', ""Date"") as Time, SUM(""Quantity"") as ""Value"" FROM ""Stocks""
    INNER JOIN ""Documents"" on ""Stocks"".""DocumentId"" = ""Documents"".""Id""
    INNER JOIN  ""Products"" P on ""Stocks"".""ProductId"" = P.""Id""
WHERE ""Date"" >='{StartDate.Date.ToString("yyyy-MM-dd HH:mm:ss.fff")}' and ""Date"" <= '{EndDateOffset.ToString("yyyy-MM-dd HH:mm:ss.fff")}' {(ProductId.IsNullOrEmpty() ? "" : $@" AND ""Stocks"".""ProductId""='{ProductId}'")}group by date_trunc('{IntervalQuery}', ""Date"") ";

            // The series is materialized here, but SelectedStock is still a query and runs again
            // when the result is serialized.
            var output = Context.SalesCategoryItemModelMobile.FromSqlRaw(query, new object[] { }).AsNoTracking().ToList();

            return new { ProductId = ProductId, Interval = Interval, SelectedStock = stock, graph = output };
        }


        /// <summary>
        /// Produces a revenue series per time bucket. With no category it sums whole documents;
        /// with a category it sums item lines of products in that category. The result carries the
        /// category name.
        /// </summary>
        public SalesCategoryModelMobile SalesReporByCategorytMobile(DateTime StartDate, DateTime EndDate, Guid CategoryId, bool BySalesDay)
        {

            int Interval;
            string IntervalQuery;

            // Same four-way granularity choice as StockGraphProduct, for example start and end in
            // different years give year buckets and Interval 3.
            if (StartDate.Date == EndDate.Date)
            {
                IntervalQuery = "hour";
                Interval = 0;
            }
            else if (StartDate.Month == EndDate.Month && StartDate.Year == EndDate.Year)
            {
                IntervalQuery = "day";
                Interval = 1;
            }
            else if (StartDate.Year == EndDate.Year)
            {
                IntervalQuery = "month";
                Interval = 2;
            }
            else
            {
                IntervalQuery = "year";
                Interval = 3;
            }


            string query = "";
            // The two branches differ in source and date handling: the whole-document branch never
            // applies BySalesDay, while the category branch does.
            if (CategoryId.IsNullOrEmpty())
            {
                // Sums SubTotal plus VatAmount over SalesOrder rows with Status 0 or 6 and over
                // all Payment rows. A Payment row with PaymentMethod 3 contributes 0.0. The bounds
                // use StartDate and EndDate as passed, not truncated to days.
                query = $@"SELECT  date_trunc('{IntervalQuery}', ""Date"") as Time, '' as ""Name"",sum(case when ""Discriminator"" = 'Payment' and ""PaymentMethod"" =3 THEN 0.0 else  ""SubTotal""+""VatAmount"" end ) as Value from ""Documents"" WHERE ((""Discriminator"" = 'SalesOrder' and ""Status"" in (0, 6))  OR (""Discriminator"" = 'Payment')) AND ""Date"" >='{StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff")}' and ""Date"" <= '{EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff")}' group by date_trunc('{IntervalQuery}', ""Date"") order by date_trunc('{IntervalQuery}', ""Date"") ";
            }
            else
            {
                // Items are joined to orders by SalesOrderId, and a left join brings in payment
                // documents pointing at the order, so lines whose payment method is 3 add 0.0. The
                // Replace call binds only to the WHERE literal just before it, so only the date
                // bounds switch to SalesDay; SELECT and GROUP BY still bucket on Date.
                query = $@"SELECT  date_trunc('{IntervalQuery}', ""Documents"".""Date"") as Time,sum(Case when payment.""PaymentMethod"" = 3 then 0.0 else ""Quantity""* ""PricePerUnit"" end ) as Value FROM ""Documents"" inner join ""DocumentItems"" Item on ""Documents"".""Id"" = Item.""SalesOrderId"" inner join ""Products"" P on Item.""ProductId"" = P.""Id"" left join ""Documents"" payment on ""Documents"".""Id"" = payment.""DocumentId"" " + $@"WHERE ""Documents"".""Date"" >='{StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff")}' and ""Documents"".""Date"" <= '{EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff")}' AND ""CategoryId""='{CategoryId}' ".Replace("Date", BySalesDay ? "SalesDay" : "Date") + $@"GROUP BY date_trunc('{IntervalQuery}', ""Documents"".""Date"")";
            }

            // Both branches alias their columns as Time, Value (and Name in the first), so the
            // same result type reads either query.
            var output = Context.SalesCategoryItemModelMobile.FromSqlRaw(query, new object[] { }).AsNoTracking().ToList();

            var SalesCategoryModel = new SalesCategoryModelMobile();
            SalesCategoryModel.Id = CategoryId;
            SalesCategoryModel.Interval = Interval;
            // The name is looked up only for a set category; an id that matches no category yields
            // null from FirstOrDefault.
            SalesCategoryModel.Name = !CategoryId.IsNullOrEmpty() ? Context.ProductCategories.Where(k => k.Id == CategoryId).Select(k => k.Name).FirstOrDefault() : "";
            SalesCategoryModel.Items = output;

            return SalesCategoryModel;
        }


        /// <summary>
        /// Returns one page of orders, each with its items, for a date range with an optional
        /// status or payment filter. The Limit, Offset and Filter used are echoed back with the
        /// list.
        /// </summary>
        public SalesOrderMobileMeta OrderReportMobile(DateTime StartDate, DateTime EndDate, int Offset, int Limit, int? Filter, bool BySalesDay)
        {
            string Condition = "";

            string PaymentJoin = "";
            // Filter 3 adds an inner join to payment documents and keeps orders paid with method
            // 3. Filter 1 keeps Status 0 or 6, filter 2 keeps Status 1, 5 or 4, and null or any
            // other value adds no condition.
            if (Filter.HasValue && Filter.Value == 3)
            {
                PaymentJoin = @" INNER JOIN ""Documents"" payment1 on ""so1"".""Id"" = ""payment1"".""DocumentId"" ";
                Condition = $@" AND payment1.""PaymentMethod""= 3 ";
            }
            else if (Filter.HasValue && Filter.Value == 1)
                Condition = @" AND so1.""Status"" in (0,6)  ";
            else if (Filter.HasValue && Filter.Value == 2)
                Condition = @" AND so1.""Status"" in (1,5,4)  ";


            // Paging happens inside the subquery, so OFFSET and LIMIT count orders rather than
            // joined item rows. For example, Offset 20 and Limit 10 take orders 21 to 30 by
            // LastUpdated descending, and only then are items, tables, products and payments
            // joined. The inner join to Employees drops orders with no matching employee.
            var query = $@" SELECT so.""Id"",so.""Number"",t.""Number"" as ""TableNumber"", e.""Name"" as ""EmployeeName"", so.""Status"",so.""Date"",so.""LastUpdated"",payment.""PaymentMethod"",Item.""Id"" as ""ItemId"" ,Item.""LastUpdated"" as ""ItemLastUpdated"",Item.""LastUpdatedQuantity"" as ""LastQuantity"",Item.""Quantity"", ""IsMultiCombo"",p.""Id"" as ""ProductId"",p.""Name"" as ""ProductName"",Item.""PricePerUnit"",(so.""SubTotal""+so.""VatAmount"") as ""Total"", Item.""ComboParentId"" as ""ParentId"",t.""Letter"" as ""TableLetter""  FROM (SELECT ""so1"".* FROM ""Documents""  so1 " + PaymentJoin + @" WHERE so1.""Discriminator""='SalesOrder' " + $@"AND so1.""Date"" >='{StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff")}' and so1.""Date"" <= '{EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff")}' ".Replace("Date", BySalesDay ? "SalesDay" : "Date") + Condition + $@" order by so1.""LastUpdated"" DESC   OFFSET {Offset} LIMIT {Limit}) so INNER JOIN      ""Employees"" e on so.""SalesOrder_EmployeeId"" = e.""Id"" LEFT JOIN      ""DocumentItems"" Item on ""so"".""Id"" = Item.""DocumentId"" LEFT JOIN      ""Tables"" t on ""so"".""SalesOrder_TableId"" = ""t"".""Id"" LEFT JOIN      ""Products"" P on Item.""ProductId"" = P.""Id"" LEFT JOIN      ""Documents"" payment on ""so"".""Id"" = ""payment"".""DocumentId"" ORDER BY ""LastUpdated"" DESC ";

            // One flat row comes back per order and item (and per payment row), so a single order
            // can span several rows.
            var queryOutput = Context.SalesOrderReportFlat.FromSqlRaw(query, new object[] { }).AsNoTracking().ToList();

            // Rows are grouped by order Id and the header fields come from the group's first row.
            // Number and Status are read through .Value, so both must be non-null in every row.
            var output = queryOutput.GroupBy(g => g.Id).Select(obj =>

            {
                // Item rows missing ItemId or ProductId are dropped, which removes the null row
                // the LEFT JOIN yields for an order with no items. Highlight is true when the
                // item's LastUpdated is within 5 seconds of the order's. For example, an order at
                // 12:00:03 and an item at 12:00:00 differ by 3 s and are highlighted.
                var item = new SalesOrderMobile()
                {
                    Id = obj.Key,
                    Date = obj.First().Date,
                    EmployeeName = obj.First().EmployeeName,
                    LastUpdated = obj.First().LastUpdated,
                    Number = obj.First().Number.Value,
                    PaymentMethod = (PaymentMethod?)obj.First().PaymentMethod,
                    Status = (DocumentStatus)obj.First().Status.Value,
                    TableNumber = obj.First().TableNumber,
                    TableLetter = obj.First().TableLetter ?? "" ,
                    Total = obj.First().Total,
                    SalesOrderItems = obj.Where(items => !items.ItemId.IsNullOrEmpty() && !items.ProductId.IsNullOrEmpty()).Select(item => new SalesOrderItemMobile()
                    {
                        Id = item.ItemId ?? Guid.Empty,
                        IsMultiCombo = item.IsMultiCombo ?? false,
                        ParentId = item.ParentId,
                        Highlight = item.LastUpdated != null && item.ItemLastUpdated != null && Math.Abs((item.LastUpdated.Value - item.ItemLastUpdated.Value).TotalSeconds) < TimeSpan.FromSeconds(5).TotalSeconds,
                        LastUpdated = item.ItemLastUpdated,
                        LastQuantity = item.LastQuantity ?? 0,
                        productId = item.ProductId ?? Guid.Empty,
                        ProductName = item.ProductName ?? "",
                        PricePerUnit = item.PricePerUnit ?? 0,
                        Quantity = item.Quantity ?? 0,
                        Total = (item.PricePerUnit ?? 0 ) * (item.Quantity ?? 0),
                    }).OrderByDescending(g => g.LastUpdated).ToList()
                };

                return item;
            }).OrderByDescending(g => g.LastUpdated);

            // The rows are already in memory, so the deferred grouping and ordering in output run,
            // without another database call, whenever the result is enumerated.
            return new SalesOrderMobileMeta() { Limit = Limit, Offset = Offset, Filter = Filter, SalesOrderMobile = output };
        }



        /// <summary>
        /// Counts documents per time bucket, with Filter choosing which document kinds count.
        /// </summary>
        public SalesCategoryModelMobile OrdersCountReport(DateTime StartDate, DateTime EndDate, int Filter, bool BySalesDay)
        {

            int Interval;
            string IntervalQuery;
            string FilterOrders = "";

            // Same granularity choice as the other series methods; the Interval code is returned
            // for the client.
            if (StartDate.Date == EndDate.Date)
            {
                IntervalQuery = "hour";
                Interval = 0;
            }
            else if (StartDate.Month == EndDate.Month && StartDate.Year == EndDate.Year)
            {
                IntervalQuery = "day";
                Interval = 1;
            }
            else if (StartDate.Year == EndDate.Year)
            {
                IntervalQuery = "month";
                Interval = 2;
            }
            else
            {
                IntervalQuery = "year";
                Interval = 3;
            }

            // Filter 0 counts orders with Status 0 or 6 plus payments, 1 counts only those orders,
            // and 2 counts only payments. Any other value leaves FilterOrders empty, so every
            // document in range is counted.
            if (Filter == 0)
            {
                FilterOrders = @" ((""Discriminator"" = 'SalesOrder' and ""Status"" in (0, 6)) OR (""Discriminator"" = 'Payment')) AND ";
            }
            else if (Filter == 1)
            {
                FilterOrders = @" (""Discriminator"" = 'SalesOrder' and ""Status"" in (0, 6)) AND ";
            }
            else if (Filter == 2)
            {
                FilterOrders = @" (""Discriminator"" = 'Payment') AND ";
            }
            // Replace applies only to the date-bound literal right before it, so BySalesDay
            // changes the range test while the buckets stay on Date.
            string query = $@"SELECT  date_trunc('{IntervalQuery}', ""Date"") as Time, '' as ""Name"",COUNT(""Id"") as Value from ""Documents"" WHERE  " + FilterOrders + $@" ""Date"" >='{StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff")}' and ""Date"" <= '{EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff")}' ".Replace("Date", BySalesDay ? "SalesDay" : "Date") + $@"group by date_trunc('{IntervalQuery}', ""Date"") order by date_trunc('{IntervalQuery}', ""Date"") ";
            var output = Context.SalesCategoryItemModelMobile.FromSqlRaw(query, new object[] { }).ToList();

            var SalesCategoryModel = new SalesCategoryModelMobile();
            // The count report is not tied to a category, so Id is Guid.Empty and Name is left
            // unset.
            SalesCategoryModel.Id = Guid.Empty;
            SalesCategoryModel.Interval = Interval;
            SalesCategoryModel.Items = output;

            return SalesCategoryModel;
        }



        /// <summary>
        /// Returns one employee's revenue rank, open-order count, total and best-selling product.
        /// When the employee has no documents up to EndDate, a zeroed placeholder with their name
        /// is returned.
        /// </summary>
        public object EmployeeReportMobile(DateTime StartDate, DateTime EndDate, Guid EmployeeId, bool BySalesDay)
        {

            // Ranks every employee by their SubTotal plus VatAmount over all documents up to
            // EndDate, with no start bound, and rank 1 is the highest. OpenOrders counts rows with
            // Status 0 or 6. The Total column sums only the requested employee's rows, so other
            // employees carry Total 0, but their ranking still uses their full sums.
            string queryBasic = $@"select ""Employees"".""Id"",ROW_NUMBER () OVER (ORDER BY sum(""VatAmount""+""SubTotal"") desc ) as rank,""Name"", sum(CASE when ""Status"" in( 0,6)then 1 else 0 end ) as OpenOrders,sum(CASE when ""SalesOrder_EmployeeId"" = '{EmployeeId}' then ""VatAmount""+""SubTotal"" else 0 end ) as ""Total"",'' as ""TopProduct"" from ""Documents"" inner join  ""Employees"" on ""Documents"".""SalesOrder_EmployeeId"" = ""Employees"".""Id"" " + $@" WHERE ""Date"" <= '{EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff")}' ".Replace("Date", BySalesDay ? "SalesDay" : "Date") + $@" group by ""Employees"".""Id"",""Name"" ";
            var rankQuery = Context.EmployeModelFlatMobile.FromSqlRaw(queryBasic, new object[] { }).AsNoTracking().ToList();


            // Finds the employee's top product in the range by summed quantity times price,
            // skipping combo children (ComboParentId null). LIMIT 1 keeps only the best one. The
            // unused columns are zero-filled so the rows fit the same result type as the ranking.
            var query = $@"select ""SalesOrder_EmployeeId"" as ""Id"",'' as ""Name"",""Name"" as ""TopProduct"",0.0 as Total,0 as ""OpenOrders"",0 as ""Rank""  from ""Documents"" so inner join ""DocumentItems"" Item on so.""Id"" = Item.""DocumentId""  inner join  ""Products"" on Item.""ProductId"" = ""Products"".""Id""  " + $@"where  ""ComboParentId"" is null AND so.""Date"" >='{StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff")}' and so.""Date"" <= '{EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff")}' AND ""SalesOrder_EmployeeId""='{EmployeeId}' ".Replace("Date", BySalesDay ? "SalesDay" : "Date") + $@"group by ""SalesOrder_EmployeeId"",""ProductId"",""Name"" order by sum(Item.""Quantity""*Item.""PricePerUnit"") desc limit 1";
            var productQuery = Context.EmployeModelFlatMobile.FromSqlRaw(query, new object[] { }).AsNoTracking().ToList();

            // The rank list is filtered in memory; a null result means the employee had no
            // documents up to EndDate.
            var employeStat = rankQuery.Where(g => g.Id == EmployeeId).FirstOrDefault();

            // Found: ranking fields plus the top product name, or an empty string when none sold.
            // Not found: zeros, a null Rank and the name from Employees, which is null for an
            // unknown id. Id is a fresh Guid on each call.
            var result = employeStat != null ? (object)new { Id = Guid.NewGuid(), Total = employeStat.Total, TopProduct = productQuery.Count() > 0 ? productQuery.FirstOrDefault().TopProduct : "", OpenOrders = employeStat.OpenOrders, Rank = employeStat.Rank, Name = employeStat.Name } : new { Id = Guid.NewGuid(), Total = 0, TopProduct = "", OpenOrders = 0, Rank = (int?)null, Name = Context.Employees.Where(k => k.Id == EmployeeId).Select(k => k.Name).FirstOrDefault() };
            return result;
        }

        /// <summary>
        /// Loads line-level sales and waiter expenses for the range and aggregates both in memory
        /// into one dashboard object.
        /// </summary>
        public async Task<object> SalesReportFlatMobile(DateTime StartDate, DateTime EndDate, bool BySalesDay)
        {

            // Excludes combo items, and excludes documents flagged as staff or damaged, where a
            // null flag counts as false. A line whose payment method is 3 moves its quantity to
            // FreeQuantity and contributes 0.0 to ProductTotal. Inner joins to Products, Employees
            // and ProductCategories drop lines lacking any of them.
            string query = $@"SELECT  so.""Id"", p.""Id"" as ""ProductId"",PC.""CategoryType"",so.""IssuedFiscal"",P.""Name"" as ""ProductName"" ,soi.""Quantity"" as ""ProductQuantity"",so.""DeliveryType"",(CASE WHEN payment.""PaymentMethod"" = 3 THEN soi.""Quantity"" ELSE 0.0 END) as ""FreeQuantity"" ,(CASE WHEN payment.""PaymentMethod"" = 3 THEN 0.0 ELSE soi.""PricePerUnit""* soi.""Quantity"" END) as ""ProductTotal"",E.""Name"" as ""EmployeeName"", E.""Id"" as ""EmployeeId"",so.""Status"",T.""Number"" as ""TableNumber"", PC.""Id"" as ""CategoryId"", PC.""Name"" as ""CategoryName"", so.""Status""as ""DocumentStatus"", PU.""Name"" as ""UnitName"" from ""Documents"" so inner join ""DocumentItems"" soi on so.""Id"" = soi.""DocumentId"" left join ""Vats"" V on soi.""VatId"" = V.""Id"" inner join ""Products"" P on soi.""ProductId"" = P.""Id"" inner join ""Employees"" E on so.""SalesOrder_EmployeeId"" = E.""Id"" inner join ""ProductCategories"" PC on P.""CategoryId"" = PC.""Id"" left join ""Tables"" T on so.""SalesOrder_TableId"" = T.""Id"" left join ""ProductUnits"" PU on  P.""UnitId"" = PU.""Id""  left join ""Documents"" payment on ""so"".""Id"" = payment.""DocumentId"" where ""IsComboItem""=false AND (so.""StaffFlag"" = false OR so.""StaffFlag"" is null ) AND (so.""DamagedFlag"" = false OR so.""DamagedFlag"" is null ) " + $@"AND so.""Date"" >='{StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff")}' and so.""Date"" <= '{EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff")}' ".Replace("Date", BySalesDay ? "SalesDay" : "Date");
            // Expenses are linked to employees through clock-in records and always filtered on
            // Date; BySalesDay is not applied to them.
            string expensesQuery = $@"select ""EmployeeId"",""Name"",""Item"", ""Date"",""Amount"",""WaiterExpenses"".""Description"" from ""WaiterExpenses"" inner join ""EmployeeClockTimes"" ECT on ECT.""Id"" = ""WaiterExpenses"".""EmployeeClockinId"" inner join ""Employees"" on ECT.""EmployeeId"" = ""Employees"".""Id"" where ""Date"">='{StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff")}' and ""Date""<='{EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff")}';";

            // The two queries are awaited one after the other on the same context, because EF Core
            // does not allow concurrent operations on a single DbContext instance.
            var result = await Context.SalesReportFlatMobile.FromSqlRaw(query, new object[] { }).ToListAsync();
            var expenses = await Context.EmployeeExpensesMobileModel.FromSqlRaw(expensesQuery, new object[] { }).ToListAsync();
            var expensesResult = expenses;
            // The empty check guards AverageTicket, since Average over an empty sequence of
            // non-nullable values throws. The two branches return differently shaped objects: the
            // empty one lacks Total2, TotalFoodF, TotalDrink2, AverageTicket and DeliveryTypes,
            // and has Total as a string.
            if (result.Count() > 0)
            {
                // CategoryType 0 and 1 split the food and drink sums, and the suffixed variants
                // also require IssuedFiscal, null meaning false. AverageTicket averages the
                // per-order sums, so orders of 30 and 50 give 40. TotalOrders counts distinct
                // orders whose status is Served. TopTable groups by table number, with orders that
                // have no table grouped under a null key. QuantitySoldWithFree prints paid/(free),
                // so 10 sold with 2 free gives "8/(2)"; a free sum printed as 0 has "/(0)"
                // removed.
                var rez = new
                {
                    Id = Guid.NewGuid(),
                    Total = result.Sum(so => so.ProductTotal),
                    Total2 = result.Where(so => so.IssuedFiscal ?? false).Sum(so => so.ProductTotal),
                    TotalFood = result.Where(so => so.CategoryType == 0).Sum(so => so.ProductTotal),
                    TotalFoodF = result.Where(so => so.CategoryType == 0 && (so.IssuedFiscal ?? false)).Sum(so => so.ProductTotal),
                    TotalDrink = result.Where(so => so.CategoryType == 1).Sum(so => so.ProductTotal),
                    TotalDrink2 = result.Where(so => so.CategoryType == 1 && (so.IssuedFiscal ?? false)).Sum(so => so.ProductTotal),
                    AverageTicket = result.GroupBy(g => g.Id).Average(g => g.Sum(so => so.ProductTotal)),
                    TotalOrders = result.Where(g => g.DocumentStatus.GetValueOrDefault() == DocumentStatus.Served).GroupBy(g => g.Id).Select(g => g.FirstOrDefault().DocumentStatus).Count(),

                    TopEmployee = result.GroupBy(g => g.EmployeeId).Select(g => new { Name = g.FirstOrDefault().EmployeeName, Total = g.Sum(p => p.ProductTotal) }).OrderByDescending(g => g.Total).FirstOrDefault()?.Name,
                    TopTable = result.GroupBy(g => g.TableNumber).Select(g => new { table = g.Key, Total = g.Sum(t => t.ProductTotal) }).OrderByDescending(g => g.Total).FirstOrDefault()?.table,
                    TopTableOrder = result.GroupBy(g => g.TableNumber).Select(g => new { table = g.Key, Count = g.Count(), Total = g.Sum(t => t.ProductTotal) }).OrderByDescending(g => g.Total).FirstOrDefault()?.Total,

                    DeliveryTypes = result.GroupBy(g => g.DeliveryType).Select(g => new { Key = g.Key, Total = g.Sum(p => p.ProductTotal) }),

                    Product = result.GroupBy(g => g.ProductId).Select(g => new { ProductId = g.Key, ProductName = g.FirstOrDefault().ProductName, UnitName = g.FirstOrDefault().UnitName, QuantitySold = g.Sum(p => p.ProductQuantity), QuantitySoldWithFree = $"{g.Sum(p => p.ProductQuantity)- g.Sum(p => p.FreeQuantity)}/({g.Sum(p => p.FreeQuantity)})".Replace("/(0)",""), Total = g.Sum(p => p.ProductTotal), Category = g.FirstOrDefault().CategoryName }),
                    Category = result.GroupBy(g => g.CategoryId).Select(g => new { Id = g.Key, Name = g.FirstOrDefault().CategoryName, TotalQ = g.Sum(p => p.ProductQuantity - p.FreeQuantity), Total = g.Sum(p => p.ProductTotal) }),
                    Employee = result.GroupBy(g => g.EmployeeId).Select(g => new { Id = g.Key, Name = g.FirstOrDefault().EmployeeName, orderno = g.Select(g => g.Id).Distinct().Count(), Total = g.Sum(p => p.ProductTotal), ExpensesTotal = expensesResult.Where(k => k.EmployeeId.Equals(g.Key)).Sum(k => k.Amount) }),
                    ExpensesOverview = expensesResult.GroupBy(g => g.EmployeeId).ToList()
                };
                // ExpensesOverview keeps the raw expense rows grouped by employee, next to the
                // per-employee ExpensesTotal in Employee.
                return rez;
            }
            else
            {
                // With no sales, Employee is built from the expenses alone, so employees with
                // expenses still appear with orderno and Total 0.
                var rez = new
                {
                    Id = Guid.NewGuid(),
                    Total = "",
                    TotalFood = 0,
                    TotalDrink = 0,
                    TotalOrders = 0,
                    TopEmployee = "",
                    TopTable = 0,
                    TopTableOrder = 0,

                    Product = new List<object>(),
                    Category = new List<object>(),
                    Employee = expensesResult.GroupBy(g => g.EmployeeId).Select(k => new { Id = k.Key, Name = k.FirstOrDefault().Name, orderno = 0, Total = 0, ExpensesTotal = k.Sum(g => g.Amount) }).ToList(),
                    ExpensesOverview = expensesResult.GroupBy(g => g.EmployeeId).ToList()
                };
                return rez;
            }

        }


        /// <summary>
        /// Returns a revenue series for one product, optionally limited to one employee, with the
        /// product name and the summed total.
        /// </summary>
        public object ProductSalesReport(DateTime StartDate, DateTime EndDate, Guid ProductId, Guid? EmployeeId, bool BySalesDay)
        {

            int Interval;
            string IntervalQuery;

            // Same granularity choice as the other series methods, returned as Interval.
            if (StartDate.Date == EndDate.Date)
            {
                IntervalQuery = "hour";
                Interval = 0;
            }
            else if (StartDate.Month == EndDate.Month && StartDate.Year == EndDate.Year)
            {
                IntervalQuery = "day";
                Interval = 1;
            }
            else if (StartDate.Year == EndDate.Year)
            {
                IntervalQuery = "month";
                Interval = 2;
            }
            else
            {
                IntervalQuery = "year";
                Interval = 3;
            }


            string query = "";
            // The extension decides whether the nullable EmployeeId counts as unset; when it does,
            // every employee's sales of the product are included.
            if (EmployeeId.IsNullOrEmpty())
            {
                // Only SalesOrder documents and non-combo lines of the given product are counted,
                // and payment method 3 zeroes a line. When BySalesDay is set, the raw
                // Documents.Date is added to GROUP BY, so rows are produced per distinct Date
                // value within each bucket rather than one per bucket.
                query = $@"SELECT  date_trunc('{IntervalQuery}', ""Documents"".""Date"") as Time, ""Name"",sum(CASE WHEN payment.""PaymentMethod"" = 3 THEN 0.0 ELSE  Item.""Quantity""*""PricePerUnit"" END) as Value from ""Documents"" inner join ""DocumentItems"" Item on ""Documents"".""Id"" = Item.""SalesOrderId"" inner join ""Products"" P on Item.""ProductId"" = P.""Id"" left join ""Documents"" payment on ""Documents"".""Id"" = payment.""DocumentId"" WHERE(""Documents"".""Discriminator"" = 'SalesOrder') and Item.""IsComboItem""=false " + $@"AND ""Documents"".""Date"" >='{StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff")}' and ""Documents"".""Date"" <= '{EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff")}' and P.""Id"" ='{ProductId}' ".Replace("Date", BySalesDay ? "SalesDay" : "Date") + $@"group by date_trunc('{IntervalQuery}', ""Documents"".""Date""),p.""Name"" " + (BySalesDay ? " ,\"Documents\".\"Date\" " : "") + $@"order by date_trunc('{IntervalQuery}', ""Documents"".""Date"") ";
            }
            else
            {
                // Same as the other branch plus an employee condition; this branch does not add
                // the raw Date to GROUP BY.
                query = $@"SELECT  date_trunc('{IntervalQuery}', ""Documents"".""Date"") as Time, ""Name"",sum(CASE WHEN payment.""PaymentMethod"" = 3 THEN 0.0 ELSE Item.""Quantity""*""PricePerUnit"" END) as Value from ""Documents"" inner join ""DocumentItems"" Item on ""Documents"".""Id"" = Item.""SalesOrderId"" inner join ""Products"" P on Item.""ProductId"" = P.""Id"" left join ""Documents"" payment on ""Documents"".""Id"" = payment.""DocumentId"" WHERE(""Documents"".""Discriminator"" = 'SalesOrder') and Item.""IsComboItem""=false " + $@"AND ""Documents"".""Date"" >='{StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff")}' and ""Documents"".""Date"" <= '{EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff")}' and P.""Id"" ='{ProductId}' AND ""Documents"".""SalesOrder_EmployeeId""='{EmployeeId.Value}' ".Replace("Date", BySalesDay ? "SalesDay" : "Date") + $@"group by date_trunc('{IntervalQuery}', ""Documents"".""Date""),p.""Name"" order by date_trunc('{IntervalQuery}', ""Documents"".""Date"") ";
            }

            var output = Context.SalesValues.FromSqlRaw(query, new object[] { }).AsNoTracking().ToList();
            // The name comes from the first row, or from Products when there are none. TotalValue
            // sums the bucket values, for example buckets of 12.5 and 7.5 give 20, and is 0 for no
            // rows.
            var result = new { ProductId = ProductId, Interval = Interval, Name = output.Count == 0 ? Context.Products.Where(k => k.Id == ProductId).Select(k => k.Name).FirstOrDefault() : output.FirstOrDefault()?.Name, SalesCategoryModel = output.Select(g => new { time = g.Time, value = g.Value }), TotalValue = output.Count > 0 ? output.Sum(g => g.Value) : 0 };


            return result;
        }

        /// <summary>
        /// Lists the Id and Name of categories not marked Deleted; also embedded in
        /// SalesReporByCategorytMobileWithCategories.
        /// </summary>
        public object ProductCategories()
        {
            var categorias = Context.ProductCategories.Where(p => !p.Deleted);
            return categorias.Select(p => new { Id = p.Id, Name = p.Name }).AsNoTracking().ToList();
        }

        /// <summary>
        /// Same series as SalesReporByCategorytMobile, with a stricter whole-document branch, the
        /// category list and a summed total added.
        /// </summary>
        public object SalesReporByCategorytMobileWithCategories(DateTime StartDate, DateTime EndDate, Guid CategoryId, bool BySalesDay)
        {

            int Interval;
            string IntervalQuery;

            // Same granularity choice as the other series methods.
            if (StartDate.Date == EndDate.Date)
            {
                IntervalQuery = "hour";
                Interval = 0;
            }
            else if (StartDate.Month == EndDate.Month && StartDate.Year == EndDate.Year)
            {
                IntervalQuery = "day";
                Interval = 1;
            }
            else if (StartDate.Year == EndDate.Year)
            {
                IntervalQuery = "month";
                Interval = 2;
            }
            else
            {
                IntervalQuery = "year";
                Interval = 3;
            }


            string query = "";
            if (CategoryId.IsNullOrEmpty())
            {
                // Unlike the older variant, this branch drops staff- and damaged-flagged documents
                // and any row whose PaymentMethod is 3. COALESCE turns a null method into 1, so
                // rows without a method stay. BySalesDay applies to the bounds here.
                query = $@"SELECT  date_trunc('{IntervalQuery}', ""Date"") as Time, '' as ""Name"",sum(case when ""Discriminator"" = 'Payment' and ""PaymentMethod"" =3 THEN 0.0 else  ""SubTotal""+""VatAmount"" end ) as Value from ""Documents"" WHERE ((""Discriminator"" = 'SalesOrder' and ""Status"" in (0, 6))  OR (""Discriminator"" = 'Payment')) AND ( ""StaffFlag"" = false OR ""StaffFlag"" is null) AND (""DamagedFlag"" = false OR ""DamagedFlag"" is null ) AND COALESCE (""PaymentMethod"",1)!=3 " + $@"AND ""Date"" >='{StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff")}' and ""Date"" <= '{EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff")}' ".Replace("Date", BySalesDay ? "SalesDay" : "Date") + $@"group by date_trunc('{IntervalQuery}', ""Date"") order by date_trunc('{IntervalQuery}', ""Date"") ";
            }
            else
            {
                // Identical to the category branch of SalesReporByCategorytMobile.
                query = $@"SELECT  date_trunc('{IntervalQuery}', ""Documents"".""Date"") as Time,sum(Case when payment.""PaymentMethod"" = 3 then 0.0 else ""Quantity""* ""PricePerUnit"" end ) as Value FROM ""Documents"" inner join ""DocumentItems"" Item on ""Documents"".""Id"" = Item.""SalesOrderId"" inner join ""Products"" P on Item.""ProductId"" = P.""Id"" left join ""Documents"" payment on ""Documents"".""Id"" = payment.""DocumentId"" " + $@"WHERE ""Documents"".""Date"" >='{StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff")}' and ""Documents"".""Date"" <= '{EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff")}' AND ""CategoryId""='{CategoryId}' ".Replace("Date", BySalesDay ? "SalesDay" : "Date") + $@"GROUP BY date_trunc('{IntervalQuery}', ""Documents"".""Date"")";
            }

            var output = Context.SalesCategoryItemModelMobile.FromSqlRaw(query, new object[] { }).AsNoTracking().ToList();
            // tatalOutput sums the bucket values and is 0 for no rows, since Sum of an empty
            // sequence is 0. productCategories issues a further query for the full category list.
            var SalesCategoryModel = new { CategoryId = CategoryId, Interval = Interval, Name = !CategoryId.IsNullOrEmpty() ? Context.ProductCategories.Where(k => k.Id == CategoryId).Select(k => k.Name).FirstOrDefault() : "", Categories = output, tatalOutput = output != null ? output.Sum(g => g.Value) : 0, productCategories = ProductCategories() };

            return SalesCategoryModel;
        }


        /// <summary>
        /// Returns the first POS configuration joined with its country's currency data, plus every
        /// language code.
        /// </summary>
        public object GetConfig()
        {
            // The codes are loaded first so the in-memory list can be placed into each projected
            // row.
            var languageCodes = Context.Language.Select(g => g.Code).ToList();

            // The inner join drops a configuration whose CountryId matches no country, and the
            // result is null when none remain. When no Language is set, defaultLanguageCode falls
            // back to a fixed code.
            var query = Context.PosConfiguations.Join(Context.Countries, p => p.CountryId, country => country.Id, (p, country) => new { Id = p.Id, DirectOrder = p.DirectOrder, currencyCode = country.CurrencyCode, Name = p.Name, currencySymbol = country.CurrencySymbol, defaultLanguageCode = p.Language != null ? p.Language.Code : "sq", languageCodes = languageCodes }).AsNoTracking().ToList().FirstOrDefault();
            return query;
        }


        /// <summary>
        /// Returns active, not deleted table plans as a deferred query, run when the caller
        /// enumerates it.
        /// </summary>
        public object GetTablePlans()
        {
            var query = Context.TablePlans.Where(p => !p.Deleted && p.Active).Select(p => new { Id = p.Id, Name = p.Name, DefaultPlan = p.DefaultPlan }).AsNoTracking();
            return query;
        }

        /// <summary>
        /// Lists the tables of one plan with their assigned employee and two order totals within a
        /// window anchored at today's 05:30.
        /// </summary>
        public List<TableFetchMobile> GetTables(Guid TablePlanId)
        {
            // start is today at 05:30 local time. At or after it, orders from start onward count;
            // before it, orders from yesterday 05:30 to today 05:30 count. For example, at 03:00
            // the window is the previous 24 hours ending at 05:30 today.
            var start = DateTime.Today.AddHours(5.5);
            var DateBeforeStart = DateTime.Today.AddDays(-1).AddHours(5.5);

            string cond = "";
            if (DateTime.Now >= start)
            {
                cond = $@" D2.""Date"">= '{start.ToString("yyyy-MM-dd HH:mm:ss.fff")}' ";
            }
            else
            {
                cond = $@" D2.""Date""<= '{start.ToString("yyyy-MM-dd HH:mm:ss.fff")}' AND D2.""Date"">=  '{DateBeforeStart.ToString("yyyy-MM-dd HH:mm:ss.fff")}' ";
            }
            // ActiveTotal sums orders with Status 0 or 6 in the window, and LastDayTotal sums
            // orders with Status 4, 1 or 5 in the window. Left joins keep tables that have no
            // orders or employee, whose sums are 0. Rows are ordered by table number.
            var query = $@"SELECT DISTINCT ""Tables"".""Id"", ""Tables"".""Name"", ""Tables"".""ProductId"", ""Tables"".""Icon"", ""Tables"".""Number"",""TableX"",""TableY"",""Width"",""Height"", ""Letter"", ""Tables"".""Status"",""TablePlanId"",""Tables"".""EmployeeId"",e.""Name"" as ""EmployeeName"", false as ""HasTransfers"", 0 as ""OrderRank"", sum( case when D2.""Discriminator""='SalesOrder' and D2.""Status"" in (0,6) AND {cond} then D2.""VatAmount""+D2.""SubTotal"" else 0 end)  as ""ActiveTotal"",sum( case when D2.""Discriminator""='SalesOrder' and D2.""Status"" in (4,1,5) AND {cond} then D2.""VatAmount""+D2.""SubTotal"" else 0 end)  as ""LastDayTotal"" from ""Tables"" left join ""Documents"" D2 on ""Tables"".""Id"" =""SalesOrder_TableId"" left join ""Employees"" E on ""Tables"".""EmployeeId"" = E.""Id"" where  ""Tables"".""Deleted""=false AND ""TablePlanId""= '{TablePlanId.ToString()}' group by ""Tables"".""Id"",""Tables"".""Status"",""TablePlanId"",""Tables"".""EmployeeId"", e.""Name"", ""Letter"" order by ""Tables"".""Number"" ";

            // Null names and letters become empty strings, and the employee columns are nested
            // into an EmployeeMobile.
            var output = Context.TableFetchModel.FromSqlRaw(query, new object[] { }).AsNoTracking().Select(obj => new TableFetchMobile()
            {
                Id = obj.Id,
                Letter = obj.Letter != null ? obj.Letter : "",
                Name = obj.Name != null ? obj.Name : "",
                Number = obj.Number,
                Status = obj.Status,
                TablePlanId = obj.TablePlanId,
                ActiveTotal = obj.ActiveTotal,
                LastDayTotal = obj.LastDayTotal,
                Employee = new EmployeeMobile()
                {
                    Id = obj.EmployeeId,
                    Name = obj.EmployeeName
                }
            }).ToList();
            return output;
        }

        /// <summary>
        /// Returns one table with its totals and its orders. Here ActiveTotal also counts Status 1
        /// and 5, unlike GetTables.
        /// </summary>
        public object GetTable(Guid TableId)
        {
            // Same 05:30 window rule as GetTables.
            var start = DateTime.Today.AddHours(5.5);
            var DateBeforeStart = DateTime.Today.AddDays(-1).AddHours(5.5);

            string cond = "";
            if (DateTime.Now >= start)
            {
                cond = $@" D2.""Date"">= '{start.ToString("yyyy-MM-dd HH:mm:ss.fff")}' ";
            }
            else
            {
                cond = $@" D2.""Date""<= '{start.ToString("yyyy-MM-dd HH:mm:ss.fff")}' AND D2.""Date"">=  '{DateBeforeStart.ToString("yyyy-MM-dd HH:mm:ss.fff")}' ";
            }
            var query = $@"SELECT ""Tables"".""Id"", ""Tables"".""Name"", ""Tables"".""ProductId"", ""Tables"".""Icon"", ""Tables"".""Number"",""TableX"",""TableY"",""Width"",""Height"", ""Letter"", ""Tables"".""Status"",""TablePlanId"",""Tables"".""EmployeeId"",e.""Name"" as ""EmployeeName"", false as ""HasTransfers"", 0 as ""OrderRank"",  sum( case when D2.""Discriminator""='SalesOrder' and D2.""Status"" in (0,1,5,6) AND {cond} then D2.""VatAmount""+D2.""SubTotal"" else 0 end)  as ""ActiveTotal"",sum( case when D2.""Discriminator""='SalesOrder' and D2.""Status"" in (4,1,5) AND {cond} then D2.""VatAmount""+D2.""SubTotal"" else 0 end)  as ""LastDayTotal"" from ""Tables"" left join ""Documents"" D2 on ""Tables"".""Id"" =""SalesOrder_TableId"" left join ""Employees"" E on ""Tables"".""EmployeeId"" = E.""Id"" where  ""Tables"".""Deleted""=false AND ""Tables"".""Id""= '{TableId.ToString()}' group by ""Tables"".""Id"",""Tables"".""Status"",""TablePlanId"",""Tables"".""EmployeeId"", e.""Name"", ""Letter"" ";


            // The nested GetTableOrders call cannot be translated to SQL; EF Core evaluates it on
            // the client in the final projection, once for the returned row. A missing or deleted
            // table gives null.
            var output = Context.TableFetchModel.FromSqlRaw(query, new object[] { }).AsNoTracking().Select(obj => new
            {
                Id = obj.Id,
                Name = obj.Name != null ? obj.Name : "",
                Letter = obj.Letter != null ? obj.Letter : "",
                Number = obj.Number,
                Status = obj.Status,
                TablePlanId = obj.TablePlanId,
                ActiveTotal = obj.ActiveTotal,
                LastDayTotal = obj.LastDayTotal,
                Employee = new EmployeeMobile()
                {
                    Id = obj.EmployeeId,
                    Name = obj.EmployeeName
                },

                orders = GetTableOrders(TableId, 2, null)
            }).FirstOrDefault();
            return output;
        }

        /// <summary>
        /// Returns a table's orders in the 05:30 window, each with its items, optionally limited to
        /// one employee and filtered by status group.
        /// </summary>
        public object GetTableOrders(Guid? TableId, int filter, Guid? EmployeeId)
        {
            var start = DateTime.Today.AddHours(5.5);
            var DateBeforeStart = DateTime.Today.AddDays(-1).AddHours(5.5);

            // Same window rule, written with a leading AND so it can be appended to the WHERE
            // clause.
            string cond = "";
            if (DateTime.Now >= start)
            {
                cond = $@" AND so.""Date"">= '{start.ToString("yyyy-MM-dd HH:mm:ss.fff")}' ";
            }
            else
            {
                cond = $@" AND so.""Date""<= '{start.ToString("yyyy-MM-dd HH:mm:ss.fff")}' AND so.""Date"">=  '{DateBeforeStart.ToString("yyyy-MM-dd HH:mm:ss.fff")}' ";
            }

            // filter 0 excludes Served, Paid and Opened; 1 keeps only Served; 2 excludes Served
            // and Cancelled; any other value adds no status condition. Status numbers come from
            // the DocumentStatus enum cast to int.
            var query = @"SELECT so.""Id"",so.""Number"",so.""Status"", e.""Name"" as ""EmployeeName"", e.""Id"" as ""EmployeeId"", so.""Date"",so.""LastUpdated"",Item.""Id"" as ""ItemId"" ,Item.""LastUpdated"" as ""ItemLastUpdated"",Item.""LastUpdatedQuantity"",Item.""Quantity"", ""IsMultiCombo"",p.""Id"" as ""ProductId"",p.""Name"" as ""ProductName"",Item.""PricePerUnit"",(so.""SubTotal""+so.""VatAmount"") as ""Total"", so.""DeliveryType"", item.""ComboParentId""  FROM ""Documents"" so left join ""Employees"" e on so.""SalesOrder_EmployeeId"" = e.""Id"" left join ""DocumentItems"" Item on ""so"".""Id"" = Item.""DocumentId"" left join ""Tables"" t on ""so"".""SalesOrder_TableId"" = ""t"".""Id"" left join ""Products"" P on Item.""ProductId"" = P.""Id"" WHERE so.""Discriminator""='SalesOrder' " + cond + @"and so.""SalesOrder_TableId""='" + TableId + @"' "
                       + ((EmployeeId.IsNullOrEmpty() ? "" : @" and so.""SalesOrder_EmployeeId""='" + EmployeeId + @"' "))
                       + (filter == 0 ? @" AND (so.""Status"" != " + ((int)DocumentStatus.Served).ToString() + @" AND so.""Status"" != " + ((int)DocumentStatus.Paid).ToString() + @" AND so.""Status"" != " + ((int)DocumentStatus.Opened).ToString() + ")" : "")
                       + (filter == 1 ? @" AND (so.""Status"" = " + ((int)DocumentStatus.Served).ToString() + @")" : "")
                       + (filter == 2 ? @" AND (so.""Status"" != " + ((int)DocumentStatus.Served).ToString() + @" AND so.""Status"" != " + ((int)DocumentStatus.Cancelled).ToString() + ")" : "")
                       + @"order by so.""LastUpdated"" DESC ";

            var output = Context.TableOrdersMobileFlat.FromSqlRaw(query, new object[] { }).AsNoTracking().ToList();

            // Rows are grouped by order Id. LastUpdated and IsMultiCombo are read through .Value
            // and must be non-null. Highlight needs the item's LastUpdated to equal the order's
            // exactly and a positive LastUpdatedQuantity, unlike the 5-second tolerance in
            // OrderReportMobile.
            var outputOrders = output.GroupBy(g => g.Id).Select(obj => new
            {
                Id = obj.Key,
                Date = obj.First().Date,
                LastUpdated = obj.First().LastUpdated.Value,
                Number = obj.First().Number,
                Status = obj.First().Status,
                Total = obj.First().Total,
                DeliveryType = obj.FirstOrDefault().DeliveryType,
                Employee = new
                {
                    Id = obj.First().EmployeeId,
                    Name = obj.First().EmployeeName
                },
                items = obj.Where(item => !item.ItemId.IsNullOrEmpty()).Select(item => new
                {
                    Id = item.ItemId ?? Guid.Empty,
                    IsMultiCombo = item.IsMultiCombo.Value,
                    ComboParentId = item.ComboParentId,
                    Highlight = item.ItemLastUpdated.Value == item.LastUpdated.Value && (item.LastUpdatedQuantity ?? 0) > 0,
                    LastUpdated = item.ItemLastUpdated,
                    LastQuantity = item.LastUpdatedQuantity ?? 0,
                    productId = item.ProductId ?? Guid.Empty,
                    ProductName = item.ProductName,
                    PricePerUnit = item.PricePerUnit ?? 0,
                    Quantity = item.Quantity ?? 0,
                    Total = (item.PricePerUnit ?? 0) * (item.Quantity ?? 0),
                }).OrderByDescending(g => g.LastUpdated).ToList()
            }).ToList();
            return outputOrders;
        }

        /// <summary>
        /// Loads one order by Id with its items, or null when no SalesOrder has that Id. The combo
        /// parent is exposed as ParentId here, not ComboParentId.
        /// </summary>
        public object GetTableOrder(Guid OrderId)
        {
            var query = @"SELECT distinct so.""Id"",so.""Number"",so.""Status"",e.""Name"" as ""EmployeeName"", e.""Id"" as ""EmployeeId"", so.""Date"",so.""LastUpdated"",Item.""Id"" as ""ItemId"" ,Item.""LastUpdated"" as ""ItemLastUpdated"",Item.""LastUpdatedQuantity"" ,Item.""Quantity"", ""IsMultiCombo"",p.""Id"" as ""ProductId"",p.""Name"" as ""ProductName"",Item.""PricePerUnit"",(so.""SubTotal""+so.""VatAmount"") as ""Total"",so.""DeliveryType"", item.""ComboParentId""  FROM ""Documents"" so left join ""Employees"" e on so.""SalesOrder_EmployeeId"" = e.""Id"" left join ""DocumentItems"" Item on ""so"".""Id"" = Item.""DocumentId"" left join ""Tables"" t on ""so"".""SalesOrder_TableId"" = ""t"".""Id"" left join ""Products"" P on Item.""ProductId"" = P.""Id"" WHERE so.""Discriminator""='SalesOrder' and so.""Id""='" + OrderId.ToString() + @"' order by so.""LastUpdated"" DESC ";

            var output = Context.TableOrdersMobileFlat.FromSqlRaw(query, new object[] { }).AsNoTracking().ToList();

            var outputOrders = output.GroupBy(g => g.Id).Select(obj => new
            {
                Id = obj.Key,
                Date = obj.First().Date,
                LastUpdated = obj.First().LastUpdated.Value,
                Number = obj.First().Number,
                Status = obj.First().Status,
                Total = obj.First().Total,
                DeliveryType = obj.FirstOrDefault().DeliveryType,
                Employee = new EmployeeMobile()
                {
                    Id = obj.First().EmployeeId,
                    Name = obj.First().EmployeeName
                },
                items = obj.Where(item => !item.ItemId.IsNullOrEmpty()).Select(item => new
                {
                    Id = item.ItemId ?? Guid.Empty,
                    IsMultiCombo = item.IsMultiCombo.Value,
                    Highlight = item.ItemLastUpdated.Value == item.LastUpdated.Value && (item.LastUpdatedQuantity ?? 0) > 0,
                    LastUpdated = item.ItemLastUpdated,
                    LastQuantity = item.LastUpdatedQuantity ?? 0,
                    productId = item.ProductId ?? Guid.Empty,
                    ProductName = item.ProductName,
                    PricePerUnit = item.PricePerUnit ?? 0,
                    Quantity = item.Quantity ?? 0,
                    ParentId = item.ComboParentId,
                    Total = (item.PricePerUnit ?? 0) * (item.Quantity ?? 0),
                }).OrderByDescending(g => g.LastUpdated).ToList()
            }).FirstOrDefault();
            return outputOrders;
        }



        /// <summary>
        /// One row per employee and role pair, with the user Id as Id and "employee-role" as Name;
        /// the query is returned unexecuted.
        /// </summary>
        public object GetEmployeesWithRoles()
        {
            string query = @"SELECT ""Employees"".""UserId"" as ""Id"",concat( ""Employees"".""Name"",'-',R.""Name"") as ""Name"" from ""Employees"" inner join ""AspNetUserRoles"" on ""Employees"".""UserId"" = ""AspNetUserRoles"".""UserId"" inner join ""AspNetRoles"" R on ""AspNetUserRoles"".""RoleId"" = R.""Id""";
            var result = Context.ModelInfoMobile.FromSqlRaw(query, new object[] { }).AsQueryable();
            return result;
        }
        /// <summary>
        /// One row per product with its category appended to the name as "product-category";
        /// returned unexecuted.
        /// </summary>
        public object GetProductWithCategories()
        {
            string query = @"SELECT ""Products"".""Id"",concat(""Products"".""Name"",'-',PC.""Name"") as ""Name"" from ""Products"" inner join ""ProductCategories"" PC on ""Products"".""CategoryId"" = PC.""Id"" ";
            var output = Context.ModelInfoMobile.FromSqlRaw(query, new object[] { }).AsQueryable();
            return output;
        }


        /// <summary>
        /// Searches orders by exact number with optional date bounds and paging, and returns
        /// display rows built in SQL.
        /// </summary>
        public object GetOrdersByNumber(string OrderNumber, int limit, int offset, DateTime? StartDate, DateTime? EndDate, bool BySalesDay)
        {
            string Query = "";
            // Each bound is added only when given, and BySalesDay switches its column.
            if (StartDate != null)
            {
                Query += $@" AND ""Documents"".""Date"" >= '{StartDate.Value.ToString("yyyy-MM-dd HH:mm:ss.fff")}' ".Replace("Date", BySalesDay ? "SalesDay" : "Date");
            }
            if (EndDate != null)
            {
                Query += $@" AND ""Documents"".""Date"" <= '{EndDate.Value.ToString("yyyy-MM-dd HH:mm:ss.fff")}' ".Replace("Date", BySalesDay ? "SalesDay" : "Date");
            }

            // string.Format turns {{0}} into a literal {0}, which FromSqlRaw then binds to
            // OrderNumber as a parameter, while {0} and {1} in OFFSET and LIMIT take offset and
            // limit. concat(Number,'') compares the number as text, so only an exact string match
            // is found.
            string query = string.Format(@"SELECT ""Documents"".""Id"",concat('Porosia ',""Documents"".""Number"",' - ', ROUND(CAST((""VatAmount""+""SubTotal"") as numeric),2) ,' EUR
',TO_CHAR(""Date"",'DD-MM-YYYY HH:MI'),' /KAM ',E.""Name"",' ',CASE when ""SalesOrder_TableId"" is null then '' else concat('Tav. ',T.""Number"") end ) as Name FROM ""Documents"" INNER JOIN ""Employees"" E on ""Documents"".""SalesOrder_EmployeeId"" = E.""Id"" LEFT JOIN ""Tables"" T on ""Documents"".""SalesOrder_TableId"" = T.""Id"" WHERE ""Discriminator""='SalesOrder' and concat(""Documents"".""Number"",'') = {{0}} " + Query + @" order by ""Date"" DESC  OFFSET {0} LIMIT {1}", offset, limit);

            // Null is replaced so the query always receives its one parameter.
            var output = Context.ModelInfoMobile.FromSqlRaw(query, new object[] { OrderNumber ?? "" }).AsQueryable();
            return new { limit = limit, offset = offset, result = output };
        }



        /// <summary>
        /// Reads the server's data directory with SHOW and turns it into a bin path by replacing
        /// every "data" substring, so /srv/pg/data becomes /srv/pg/bin/. An empty string is
        /// returned when nothing comes back.
        /// </summary>
        public object getInstalledPathPSQL()
        {
            var DataDirectory = Context.DataDirectoryPGSQL.FromSqlRaw(@"show data_directory", new object[] { }).ToList().FirstOrDefault();
            if (DataDirectory != null)
            {
                return DataDirectory.data_directory.Replace("data", "bin/");
            }
            return "";
        }


        /// <summary>
        /// Only the user's first role is used. If the user has none, role is null and reading
        /// role.RoleId throws NullReferenceException, so callers need users with a role.
        /// </summary>
        public Tuple<UserRole, List<RoleClaim>> getUserRoleAndClaims(User user)
        {
            var role = Context.UserRoles.FirstOrDefault(e => e.UserId == user.Id);
            var claims = Context.RoleClaims.Where(e => e.RoleId == role.RoleId).ToList();

            return new Tuple<UserRole, List<RoleClaim>>(role, claims);
        }


        /// <summary>
        /// Stores Value in the first configuration row and reports whether anything was saved.
        /// </summary>
        public object UpdatePosValue(string Value)
        {
            // A value whose trimmed length is under 3 is stored as null, so " ab " becomes null,
            // while a longer value is kept untrimmed.
            if (Value != null && Value.Trim().Length < 3)
            {
                Value = null;
            }

            // With no configuration row, Update(null) throws and the empty catch absorbs it, so
            // SaveChanges saves nothing and the method returns false.
            var config = Context.PosConfiguations.FirstOrDefault();
            if (config != null) config.PosValue = Value;
            try
            {
                Context.PosConfiguations.Update(config);
            }
            catch { }
            return Context.SaveChanges() > 0;
        }
    }
}
