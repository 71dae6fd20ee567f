/*
 * Builds sales report data by running hand-written PostgreSQL, mostly through Entity Framework
 * sets such as SalesValues and SalesProductValues. Each chart method picks the range column from
 * salesDayFilter ("SalesDay" instead of "Date"), concatenates that filter into a format string,
 * fills it with dates formatted to milliseconds, and waits on the query's result before wrapping
 * the rows in a report object. All three charts leave out rows flagged as damaged or staff. Sales
 * instead pages a caller-supplied query over its own Npgsql connection.
 */
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Entities.Reports;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace Dralaza.Pos.Data.Repositories
{
    public class SalesReportRepository : GenericRepository<SalesReport>, ISalesReportRepository
    {
        public SalesReportRepository(PosDbContext context) : base(context)
        {

        }



        /// <summary>
        /// Chooses a date_trunc bucket from the span between the dates and sums SubTotal plus
        /// VatAmount per bucket. The bucket name is returned as Type so the caller knows how the
        /// Time values are spaced.
        /// </summary>
        public SalesTypesReport SalesGraph(DateTime StartDate, DateTime EndDate, bool salesDayFilter)
        {

            string interva = "";
            if (StartDate.Date == EndDate.Date)
            {
                interva = "hour";
            }
            else
            {

                // Spans over one calendar day step through these thresholds in order: 20 days
                // gives day; 90 days is 90 / 30.436875 ≈ 2.96, at most 6, so week; 400 days ≈
                // 13.1, under 24, so month; 800 days ≈ 26.3 gives year.
                if ((EndDate - StartDate).TotalDays <= 30)
                {
                    interva = "day";
                }
                else if ((EndDate - StartDate).TotalDays / 30.436875 <= 6)
                {
                    interva = "week";
                }
                else if ((EndDate - StartDate).TotalDays / 30.436875 < 24)
                {
                    interva = "month";
                }
                else
                {
                    interva = "year";
                }
            }
            // The placeholders are {1} and {2} because this text is joined into the main query
            // before String.Format runs, and {0} there is the interval.
            string sqlWhere = "AND \"Date\" >='{1}' and \"Date\" <= '{2}' ";
            if (salesDayFilter)
            {
                sqlWhere = "AND \"SalesDay\" >='{1}' and \"SalesDay\" <= '{2}' ";
            }
            // Sums sales orders with Status 0 or 6 and payments whose PaymentMethod is not 3. Rows
            // are bucketed by "Date" even when the range filter uses "SalesDay".
            string sql = String.Format("SELECT  date_trunc('{0}', \"Date\") as Time, '' as \"Name\",sum(\"SubTotal\"+\"VatAmount\") as Value from \"Documents\" WHERE ((\"Discriminator\" = 'SalesOrder' and \"Status\" in (0, 6))  OR (\"Discriminator\" = 'Payment' and \"PaymentMethod\"!=3)) and (\"DamagedFlag\"=false OR \"DamagedFlag\" is null) and (\"StaffFlag\"=false OR \"StaffFlag\" is null) " + sqlWhere + "group by date_trunc('{0}', \"Date\") order by date_trunc('{0}', \"Date\") ", interva, StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff"), EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff"));
            var toReturn = Context.SalesValues.FromSqlRaw(sql).ToListAsync();
            return new SalesTypesReport() { Type = interva, Data = toReturn.Result };
        }
        /// <summary>
        /// Sums payments per payment method, then returns one row per PaymentMethod member except
        /// Pending, using zero for methods without payments.
        /// </summary>
        public SalesTypesReport SalesTypeGraph(DateTime StartDate, DateTime EndDate, bool salesDayFilter)
        {
            // This query has no interval argument, so the range placeholders start at {0}.
            string sqlWhere = "AND payment.\"Date\" >='{0}' and payment.\"Date\" <= '{1}' ";
            if (salesDayFilter)
            {
                sqlWhere = "AND payment.\"SalesDay\" >='{0}' and payment.\"SalesDay\" <= '{1}' ";
            }
            // The CASE moves method 2 payments whose parent document, joined through DocumentId,
            // has IssuedFiscal true into group 0. The result is cast to varchar because Name is
            // text.
            string sql = String.Format("SELECT CAST(CASE WHEN payment.\"PaymentMethod\" = 2 AND d.\"IssuedFiscal\" = true THEN 0 ELSE payment.\"PaymentMethod\" END AS varchar) AS \"Name\",null as Time,sum(payment.\"SubTotal\"+payment.\"VatAmount\") as Value from \"Documents\" as payment inner join \"Documents\" as d on d.\"Id\"=payment.\"DocumentId\" WHERE (payment.\"Discriminator\" = 'Payment') " + sqlWhere + " and (payment.\"DamagedFlag\"=false OR payment.\"DamagedFlag\" is null) and (payment.\"StaffFlag\"=false OR payment.\"StaffFlag\" is null)group by CASE WHEN payment.\"PaymentMethod\" = 2 AND d.\"IssuedFiscal\" = true THEN 0 ELSE payment.\"PaymentMethod\" END", StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff"), EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff"));
            var toReturn=Context.SalesValues.FromSqlRaw(sql).ToListAsync();
            List<SalesValues> toReturno = new List<SalesValues>();
            if (toReturn.Result != null)
            {
                // Each group number is parsed back to an int and replaced by the enum member name
                // with that value.
                toReturno = toReturn.Result.Select(k => new SalesValues { Name = Enum.GetName(typeof(PaymentMethod), Int32.Parse(k.Name)), Value = k.Value }).ToList();
                // Members absent from the query result are appended after the queried rows, in
                // enum order, with Value 0.
                foreach (PaymentMethod pay in Enum.GetValues(typeof(PaymentMethod)))
                {
                    if (!toReturno.Any(g => g.Name.Equals(Enum.GetName(typeof(PaymentMethod), (int)pay))) && pay!=PaymentMethod.Pending)
                    {
                        toReturno.Add(new SalesValues { Value=0,Name= Enum.GetName(typeof(PaymentMethod), (int)pay)});
                    }
                }
            }
            SalesTypesReport toReturna= new SalesTypesReport() { Data = toReturno };
            return toReturna;
        }
        /// <summary>
        /// Totals non-combo document items per product name and unit name, with quantity and VAT,
        /// across documents of any type or status.
        /// </summary>
        public SalesProductValuesReport SalesProductGraph(DateTime StartDate, DateTime EndDate, bool salesDayFilter)
        {
            string sqlWhere = "AND \"Date\" >='{0}' and \"Date\" <= '{1}' ";
            if (salesDayFilter)
            {
                sqlWhere = "AND \"SalesDay\" >='{0}' and \"SalesDay\" <= '{1}' ";
            }
            // Value is Price × Quantity × (PricePerUnit / Price), with a zero Price dividing by 1.
            // For example, Price 10, PricePerUnit 8 and Quantity 3 give 10 × 3 × 0.8 = 24, and
            // VatValue at Level 20 is 24 × 20 / 100 = 4.8. The left join keeps products without a
            // unit, whose UnitName is null.
            string sql = String.Format("select p.\"Name\", null as \"Time\", SUM(p.\"Price\" * di.\"Quantity\" * (\"PricePerUnit\"/  (CASE \"Price\" WHEN 0 Then 1 ELSE \"Price\" END))) as \"Value\",sum(\"Quantity\") as \"Quantity\",SUM((p.\"Price\" * di.\"Quantity\" * (\"PricePerUnit\"/  (CASE \"Price\" WHEN 0 Then 1 ELSE \"Price\" END)))*v.\"Level\"/100.0) as \"VatValue\", PU.\"Name\" as \"UnitName\" from \"DocumentItems\" di inner join \"Products\" P on di.\"ProductId\" = P.\"Id\" inner join \"Vats\"  v on di.\"VatId\" = v.\"Id\" inner join \"Documents\" d on di.\"DocumentId\" = d.\"Id\" left join \"ProductUnits\" PU on PU.\"Id\" = P.\"UnitId\" where di.\"IsComboItem\"=FALSE " + sqlWhere + " and(d.\"DamagedFlag\"=false OR d.\"DamagedFlag\" is null) and (d.\"StaffFlag\"=false OR d.\"StaffFlag\" is null)group by p.\"Name\", PU.\"Name\" ", StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff"), EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff"));
            var toReturn = Context.SalesProductValues.FromSqlRaw(sql).ToListAsync();
            return new SalesProductValuesReport() { Data = toReturn.Result };
        }

        /// <summary>
        /// Runs the SELECT in data and returns one page of it as name-to-value dictionaries plus
        /// paging totals. data must be a single statement that still accepts an appended LIMIT
        /// clause.
        /// </summary>
        public object Sales(string data, int page, int pageSize)
        {
            if (page < 1)
                throw new ArgumentException("Page must be ≥ 1", nameof(page));
            if (pageSize < 1)
                throw new ArgumentException("PageSize must be ≥ 1", nameof(pageSize));

            // For example, page 3 with pageSize 20 skips (3 - 1) × 20 = 40 rows.
            int offset = (page - 1) * pageSize;

            var connString = Context.Database.GetConnectionString();
            long totalCount;
            var items = new List<object>();

            using (var conn = new Npgsql.NpgsqlConnection(connString))
            {
                conn.Open();

                // Wrapping data as a subquery counts all of its rows, not just one page.
                // PostgreSQL returns COUNT(*) as bigint, hence the cast to long.
                var countSql = $"SELECT COUNT(*) FROM ( {data} ) AS count_sub";
                using (var cmd = new Npgsql.NpgsqlCommand(countSql, conn))
                {
                    totalCount = (long)cmd.ExecuteScalar();
                }

                var pagedSql = data + " LIMIT @limit OFFSET @offset";
                using (var cmd = new Npgsql.NpgsqlCommand(pagedSql, conn))
                {
                    cmd.Parameters.AddWithValue("limit", pageSize);
                    cmd.Parameters.AddWithValue("offset", offset);

                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            IDictionary<string, object> row = new Dictionary<string, object>();
                            for (int i = 0; i < reader.FieldCount; i++)
                            {
                                var name = reader.GetName(i);
                                // Database nulls become null rather than DBNull, and a repeated
                                // column name keeps its last value.
                                var val = reader.IsDBNull(i) ? null : reader.GetValue(i);
                                row[name] = val;
                            }
                            items.Add(row);
                        }
                    }
                }
            }

            // Rounds up: 45 rows at 20 per page is 2.25, so 3 pages, and no rows gives 0.
            return new
            {
                Items = items,
                TotalPages = (int)Math.Ceiling((totalCount * 1.0) / pageSize * 1.0),
                CurrentPage = page,
                PageSize = pageSize,
                TotalCount = totalCount
            };
        }


        public object SalesProductHourlyRange(DateTime StartDate,DateTime EndDate)
        {
            // Days run from StartDate's date to the day after EndDate's date, and the time window
            // from StartDate's time to EndDate's time applies to each day. So 09:00 on day one to
            // 17:00 on day three covers 09:00–17:00 on all three days. Items must match the
            // document on both DocumentId and SalesOrderId.
            string sql = String.Format("select cast (\"Date\"::timestamp as date) as \"Date\",P.\"Name\", sum(\"Quantity\")as \"Quantity\",sum(\"VatAmount\"+\"SubTotal\") as \"Total\",\"ProductType\",PC.\"Name\"as \"Category\" from \"Documents\" inner join \"DocumentItems\" DI on \"Documents\".\"Id\" = DI.\"DocumentId\" and \"Documents\".\"Id\" = DI.\"SalesOrderId\" inner join \"Products\" P on P.\"Id\" = DI.\"ProductId\" inner join \"ProductCategories\" PC on P.\"CategoryId\" = PC.\"Id\" where \"Date\">'{0}' and \"Date\"<'{1}' and cast (\"Date\"::timestamp as time)>='{2}' and cast (\"Date\"::timestamp as time)<='{3}' group by cast(\"Date\"::timestamp as date),P.\"Name\",\"ProductType\",\"Category\"; ",StartDate.Date.ToString("yyyy-MM-dd"), EndDate.Date.AddDays(1).ToString("yyyy-MM-dd"),StartDate.TimeOfDay,EndDate.TimeOfDay);
            var report = Context.ProductIntervalModelReport.FromSqlRaw(sql).ToList();
            // Yields one grouping per calendar day, holding that day's product rows.
            var groupedList = report.GroupBy(g => g.Date);
            return groupedList;
        }
    }
}
