/*
 * Builds and runs raw PostgreSQL report queries over sales, vendor purchase, payment and
 * waiter-expense records, returning rows summed per time bucket. Both report methods first turn
 * optional from/to dates into one text filter that covers whole days, then splice that filter, a
 * DATE_TRUNC unit from GroupByValue and, for the item report, an id list into a SQL template. The
 * query results are mapped through the context's keyless sets and read without change tracking.
 */
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Dralaza.Pos.Data.Repositories
{
    public class DocumentRepository : GenericRepository<Document>, IDocumentRepository
    {
        public DocumentRepository(PosDbContext context) : base(context)
        {
        }

        /// <summary>
        /// Returns per-bucket rows of type, VAT, subtotal, name and average unit price; byProducts
        /// chooses whether rows are named per product and filtered by product id, or named per
        /// product category and filtered by category id.
        /// </summary>
        public List<TransactionsItem> TransactionItems(List<Guid> ids, DateTime? from, DateTime? to,
            GroupBy groupBy, bool byProducts)
        {
            // An empty id list short-circuits to an empty result, so the id clause built further
            // down always has at least one id inside its IN list.
            if (!ids.Any()) return new List<TransactionsItem>();
            var filter = "";


            // DateTime.MinValue counts as no bound, so both null and the default date leave that
            // side of the range open.
            if (from.HasValue && from.Value != DateTime.MinValue)
            {
                filter = " \"Date\">='" + from.Value.ToString("yyyy-MM-dd") + " 00:00:00' ";
            }

            if (to.HasValue && to.Value != DateTime.MinValue)
            {
                // When only the upper bound is set, the filter begins with a space instead of AND,
                // so it can still follow a WHERE or AND prefix on its own.
                filter += (string.IsNullOrWhiteSpace(filter) ? " " : " AND ") + "\"Date\"<='" + to.Value.ToString("yyyy-MM-dd") + " 23:59:59' ";
            }

            // Placeholders are {0} the date filter, {1} " where " for the WaiterExpenses branch,
            // {2} " AND " for the Documents branch, {3} the DATE_TRUNC unit and {4} the id clause.
            // Type is 0 for sales orders, 1 for vendor purchases, 2 for vendor purchases flagged
            // as expenses and 3 for the waiter-expense branch, which has a fixed name and zero
            // VAT. The id clause lets expense rows through without a match, and otherwise keeps an
            // item only when its product or category id is in the list; ids a and b become
            // ('a','b').
            var query = string.Format(byProducts
                ? @"select CASE  WHEN d.""Discriminator"" = 'SalesOrder' THEN 0 WHEN d.""Discriminator"" = 'VendorPurchase' THEN CASE WHEN  COALESCE(""Expense"", false) THEN 2 ELSE 1 END END as ""Type"",
                                            ROUND(SUM(coalesce(""VatAmount"",0))::Decimal,2) as ""VatAmount"",
                                            ROUND(SUM(coalesce(""SubTotal"",0))::Decimal, 2) as ""SubTotal"",
                                            DATE_TRUNC('{3}', ""Date"") AS ""GroupedDate"",
                                            p.""Name"",
                                            ROUND(AVG(coalesce(""PricePerUnit"",0)::Decimal), 2)::Decimal as AveragePrice

                                    from ""Documents"" d inner join ""DocumentItems"" on ""d"".""Id"" = ""DocumentItems"".""DocumentId""
                                    inner join ""Products"" p on ""DocumentItems"".""ProductId"" = ""p"".""Id""
                                    inner join ""Vats"" on ""DocumentItems"".""VatId"" = ""Vats"".""Id""
                                    where d.""Discriminator"" in ('SalesOrder','VendorPurchase') {4} {2} {0}
                                    group by  ""GroupedDate"",""Name"",d.""Discriminator"",CASE  WHEN d.""Discriminator"" = 'SalesOrder' THEN 0 WHEN d.""Discriminator"" = 'VendorPurchase' THEN CASE WHEN  COALESCE(""Expense"", false) THEN 2 ELSE 1 END END
                                    union all
                                    select
                                            3 as ""Type"",
                                            0 as ""VatAmount"",
                                            ROUND(SUM(""Amount"")::Decimal, 2) as ""SubTotal"",
                                            DATE_TRUNC('{3}', ""Date"") AS ""GroupedDate"",
                                            'Shpenzimet nga pazari ditor' as ""Name"",
                                                ROUND(AVG(coalesce(""Amount"",0))::Decimal, 2)::Decimal as AveragePrice

                                    from ""WaiterExpenses"" {1} {0} group by  ""GroupedDate"",""Type""  order by ""GroupedDate"" "
                : @"select CASE  WHEN d.""Discriminator"" = 'SalesOrder' THEN 0 WHEN d.""Discriminator"" = 'VendorPurchase' THEN CASE WHEN  COALESCE(""Expense"", false) THEN 2 ELSE 1 END END as ""Type"",
                                            ROUND(SUM(coalesce(""VatAmount"",0))::Decimal,2) as ""VatAmount"",
                                            ROUND(SUM(coalesce(""SubTotal"",0))::Decimal, 2) as ""SubTotal"",
                                            DATE_TRUNC('{3}', ""Date"") AS ""GroupedDate"",
                                            pc.""Name"",
                                            ROUND(AVG(coalesce(""PricePerUnit"",0)::Decimal), 2)::Decimal as AveragePrice

                                    from ""Documents"" d inner join ""DocumentItems"" on ""d"".""Id"" = ""DocumentItems"".""DocumentId""
                                    inner join ""Products"" p on ""DocumentItems"".""ProductId"" = ""p"".""Id""
                                    inner join ""ProductCategories"" as pc on p.""CategoryId"" = ""pc"".""Id""

                                    inner join ""Vats"" on ""DocumentItems"".""VatId"" = ""Vats"".""Id""
                                    where d.""Discriminator"" in ('SalesOrder','VendorPurchase') {4} {2} {0}
                                    group by  ""GroupedDate"",pc.""Name"",d.""Discriminator"",CASE  WHEN d.""Discriminator"" = 'SalesOrder' THEN 0 WHEN d.""Discriminator"" = 'VendorPurchase' THEN CASE WHEN  COALESCE(""Expense"", false) THEN 2 ELSE 1 END END
                                    union
                                    select
                                            3 as ""Type"",
                                            0 as ""VatAmount"",
                                            ROUND(SUM(""Amount"")::Decimal, 2) as ""SubTotal"",
                                            DATE_TRUNC('{3}', ""Date"") AS ""GroupedDate"",
                                            'Shpenzimet nga pazari ditor' as ""Name"",
                                            ROUND(AVG(coalesce(""Amount"",0))::Decimal, 2)::Decimal as AveragePrice

                                    from ""WaiterExpenses"" {1} {0} group by  ""GroupedDate"",""Type""  order by ""GroupedDate"" ",
                filter, string.IsNullOrWhiteSpace(filter) ? filter : " where ",
                string.IsNullOrWhiteSpace(filter) ? filter : " AND ", GroupByValue(groupBy), ids.Any()?
                "AND  case  when COALESCE(\"Expense\", false) then TRUE ELSE " + (byProducts ? "\"ProductId\" in " : "pc.\"Id\" in ") + $"{"('"}{string.Join("','", ids)}{"')"}" + " END " : " ");


            // FromSqlRaw maps the columns by name onto TransactionsItem, so the aliases in both
            // templates must keep matching its properties.
            return Context.TransactionsItems.FromSqlRaw(query).AsNoTracking().ToList();
        }

        /// <summary>
        /// Gives per-bucket totals without item or product detail, reading VAT and subtotal from
        /// the document rows themselves instead of from their items.
        /// </summary>
        public List<Transactions> TransactionsTotal(DateTime? from, DateTime? to,
            GroupBy groupBy)
        {
            var filter = "";


            if (from.HasValue && from.Value != DateTime.MinValue)
            {
                filter = " \"Date\">='" + from.Value.ToString("yyyy-MM-dd") + " 00:00:00' ";
            }

            if (to.HasValue && to.Value != DateTime.MinValue)
            {
                filter += (string.IsNullOrWhiteSpace(filter) ? " " : " AND ") + "\"Date\"<='" + to.Value.ToString("yyyy-MM-dd") + " 23:59:59' ";
            }

            // Follows the same placeholder order as the item report, without an id clause; here
            // Type 0 comes from payments instead of sales orders, and types 1 to 3 keep their
            // meaning from the item report. UNION drops any rows that come out identical in both
            // branches.
            var query = string.Format(
                @"select CASE  WHEN ""Discriminator"" = 'Payment' THEN 0 WHEN ""Discriminator"" = 'VendorPurchase' THEN CASE WHEN  COALESCE(""Expense"", false) THEN 2 ELSE 1 END END AS ""Type"",
                                            ROUND(SUM(coalesce(""VatAmount"",0))::Decimal, 2) as ""VatAmount"",
                                            ROUND(SUM(coalesce(""SubTotal"",0))::Decimal, 2) as ""SubTotal"",
                                            DATE_TRUNC('{3}', ""Date"") AS ""GroupedDate""
                                    FROM ""Documents""
                                    WHERE ""Discriminator"" in ('Payment','VendorPurchase') {2} {0}
                                    GROUP BY ""GroupedDate"",""Discriminator"",CASE  WHEN ""Discriminator"" = 'Payment' THEN 0 WHEN ""Discriminator"" = 'VendorPurchase' THEN CASE WHEN  COALESCE(""Expense"", false) THEN 2 ELSE 1 END END
                                    UNION
                                    SELECT
                                            3 as ""Type"",
                                            0 as ""VatAmount"",
                                            ROUND(SUM(""Amount"")::Decimal, 2) as ""SubTotal"",
                                            DATE_TRUNC('{3}', ""Date"") AS ""GroupedDate""
                                    from ""WaiterExpenses"" {1} {0} group by  ""GroupedDate"",""Type"" order by ""GroupedDate"" ",
                filter, string.IsNullOrWhiteSpace(filter) ? filter : " where ",
                string.IsNullOrWhiteSpace(filter) ? filter : " AND ", GroupByValue(groupBy));


            // Column aliases must match Transactions properties, as FromSqlRaw maps the result by
            // name.
            return Context.Transactions.FromSqlRaw(query).AsNoTracking().ToList();
        }

        /// <summary>
        /// Maps the grouping option to a PostgreSQL DATE_TRUNC field name; a rolling option and its
        /// fixed-period partner share one unit, so they truncate alike.
        /// </summary>
        private string GroupByValue(GroupBy groupBy)
        {
            if (groupBy == GroupBy.Millennium) return "millennium";
            // Week truncates to single days, not weeks, so a weekly report yields one row per day
            // and type.
            if (groupBy == GroupBy.Week || groupBy == GroupBy.RollingDay) return "day";
            if (groupBy == GroupBy.RollingYear || groupBy == GroupBy.Year) return "year";
            if (groupBy == GroupBy.RollingMonth || groupBy == GroupBy.Month) return "month";
            if (groupBy == GroupBy.RollingQuarter || groupBy == GroupBy.Quarter) return "quarter";
            // Any option not listed above falls back to millennium, which puts every date of
            // recent centuries into one bucket, in effect a single overall total per type and
            // name.
            return "millennium";
        }
    }
}
