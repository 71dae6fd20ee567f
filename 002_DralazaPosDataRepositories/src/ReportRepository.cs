using System;
using System.Linq;
using System.Collections.Generic;
using Dralaza.Pos.Framework;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Entities.Reports;
using Z.EntityFramework.Plus;
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Framework.Extensions;
using Microsoft.Extensions.Logging;
using System.Data;
using Npgsql;

namespace Dralaza.Pos.Data.Repositories
{
    /// <summary>
    /// Read-only report repository; its methods only query through the Context property inherited
    /// from GenericRepository&lt;SalesOrder&gt; and never add, change or delete rows.
    /// </summary>
    public class ReportRepository : GenericRepository<SalesOrder>, IReportRepository
    {
        /// <summary>
        /// Read only by the two handout methods, which take the first configuration record to
        /// decide whether BankAmount is subtracted in the cash difference.
        /// </summary>
        private readonly IPosConfigurationRepository _posConfigurationRepository;

        /// <summary>
        /// The context goes to the base class, which exposes it as Context for every raw query
        /// below; the configuration repository is kept for the handout reports.
        /// </summary>
        public ReportRepository(PosDbContext context, IPosConfigurationRepository posConfigurationRepository)
            : base(context)
        {
            _posConfigurationRepository = posConfigurationRepository;
        }

        /// <summary>
        /// Lists sales orders with their payment rows, newest LastUpdated first. Payments are
        /// left-joined, so an order with two payment rows yields two result rows and an order with
        /// none yields one row whose payment columns are null. For the next page the caller passes
        /// the LastUpdated of the last row received, and only strictly older orders come back.
        /// </summary>
        public List<SalesOrderPaymentModelReport> GetSalesOrderAndPaymentTypesReport(Guid EmployeeId, PaymentMethod? PaymentMethod, DeliveryType? DeliveryType, DateTime StartDate, DateTime EndDate, DateTime? PaginationValue, String SearchValue, bool salesDayFilter, bool pagination = true)
        {
            // Holds the NpgsqlParameter objects passed to FromSqlRaw; the only placeholder used is
            // @search, so the array stays empty when no search is given.
            var parameters = new List<object>();
            string search_filter = "";
            // The literal text "null" is the sentinel for no search. A real C# null still passes
            // this check and is bound below as an empty string.
            if (SearchValue != "null")
            {
                // Matches order code or bank name case-insensitively, or the table number cast to
                // text. Because the pattern is '%' || value || '%', a search of "12" matches table
                // 112 as well as a code containing 12.
                search_filter = " AND (LOWER(so.\"Code\") LIKE LOWER('%' || @search || '%') or LOWER(B.\"Name\") LIKE LOWER('%' || @search || '%') or CAST(T.\"Number\" as TEXT) LIKE ('%' || @search || '%')) ";
                // With an empty value the pattern collapses to '%%', which matches any non-null
                // text in the searched columns.
                parameters.Add(new NpgsqlParameter("search", SearchValue ?? ""));
            }
            // Inclusive range on the order's "Date", with both bounds written as timestamp
            // literals to millisecond precision. The fragment has no leading AND because the SQL
            // below already ends with AND before it.
            string filters_date_str = " so.\"Date\"<= '" + EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND so.\"Date\">=  '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";

            // With salesDayFilter the same bounds are compared against "SalesDay" instead of
            // "Date"; only the column changes.
            if (salesDayFilter)
            {
                filters_date_str = " so.\"SalesDay\"<= '" + EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND so.\"SalesDay\">=  '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";
            }

            string payment_filter = "";
            // A null PaymentMethod leaves payments unrestricted. Otherwise the enum's integer
            // value is compared with the joined payment row's "PaymentMethod".
            if (PaymentMethod != null)
            {
                // The Fiscal choice also admits any order already marked IssuedFiscal, whatever
                // its payment rows say.
                if (PaymentMethod == Dralaza.Pos.Entities.PaymentMethod.Fiscal)
                {
                    payment_filter = " AND (payments.\"PaymentMethod\"=" + ((int)PaymentMethod) + " OR so.\"IssuedFiscal\"=true) ";
                }
                else
                {
                    payment_filter = " AND payments.\"PaymentMethod\"=" + ((int)PaymentMethod) + " ";
                }
            }

            // Total is SubTotal plus VatAmount of the order, not of the payment. The first CASE
            // turns the payment method number into display text and splits method 0 by
            // IssuedFiscal; numbers it does not list give ''. The second CASE labels DeliveryType
            // 0, 1 and 2. The employee filter is added only when IsNullOrEmpty does not report the
            // id as missing, DeliveryType and PaginationValue filters only when they have values,
            // and LIMIT 100 only when pagination is true.
            string str = "select so.\"Id\" ,so.\"Code\",so.\"Date\", COALESCE(so.\"LastUpdated\", so.\"Date\") as \"LastUpdated\",E.\"Name\" as \"EmployeeName\",(so.\"SubTotal\"+so.\"VatAmount\") as Total,so.\"VatAmount\" as \"Vat\",T.\"Number\" as \"TableNumber\", B.\"Name\" as \"BankName\", payments.\"Description\", EU.\"Name\" as \"ApprovedBy\", CASE WHEN payments.\"PaymentMethod\"=0 and so.\"IssuedFiscal\"=true THEN 'Fiskal'" +
                "WHEN payments.\"PaymentMethod\"=0 and so.\"IssuedFiscal\"=false THEN 'Fiskal (nuk eshte shtypur)' " +
                "WHEN payments.\"PaymentMethod\"=1 THEN 'Jo fiskal' " +
                "WHEN payments.\"PaymentMethod\"=2 THEN 'Kartele' " +
                "WHEN payments.\"PaymentMethod\"=3 THEN 'Pa pagese' " +
                "WHEN payments.\"PaymentMethod\"=4 THEN 'Fature' " +
                "WHEN payments.\"PaymentMethod\"=5 THEN 'Banke' " +
                "WHEN payments.\"PaymentMethod\"=7 THEN 'Borxh' " +
                "ELSE '' END as \"PaymentMethodText\",CASE WHEN so.\"DeliveryType\"=0 THEN 'Ketu'" +
                "WHEN so.\"DeliveryType\"=1 THEN 'Delivery'" +
                "WHEN so.\"DeliveryType\"=2 THEN 'Me veti'" +
                "ELSE '' END as \"DeliveryMethod\" from \"Documents\" so left join \"Documents\" payments on so.\"Id\" = payments.\"DocumentId\" inner join \"Employees\" E on so.\"SalesOrder_EmployeeId\" = E.\"Id\" left join \"Tables\" T on so.\"SalesOrder_TableId\" = T.\"Id\" left join \"Employees\" EU on payments.\"FreePaymentApprovedBy\" = EU.\"UserId\" left join \"Banks\" B on payments.\"BankId\" = B.\"Id\" where so.\"Discriminator\"='SalesOrder' AND (so.\"DamagedFlag\"=false or so.\"DamagedFlag\" is null) AND (so.\"StaffFlag\"=false or so.\"StaffFlag\" is null) AND " + filters_date_str + ((EmployeeId.IsNullOrEmpty()) ? ("") : ("  AND so.\"SalesOrder_EmployeeId\"='" + EmployeeId.ToString() + "' ")) + payment_filter + ((DeliveryType == null) ? ("") : ("  AND so.\"DeliveryType\"=" + ((int)DeliveryType) + " ")) + search_filter + ((PaginationValue == null) ? ("") : ("  AND so.\"LastUpdated\"<'" + ((DateTime)PaginationValue).ToString("yyyy-MM-dd HH:mm:ss.ffffff") + "' ")) + " ORDER BY so.\"LastUpdated\" DESC " + ((pagination == false) ? ("") : (" LIMIT 100"));

            // AsNoTracking keeps the report rows out of the change tracker because they are only
            // read. The parameter array is what binds @search.
            return Context.SalesOrderPaymentModelReport.FromSqlRaw(str, parameters.ToArray()).AsNoTracking().ToList();
        }
        /// <summary>
        /// Sums order totals per employee and per bank, labelling rows with no bank as CASH.
        /// Sorting is by bank name, then employee name, and the paging and search rules follow the
        /// sales list above.
        /// </summary>
        public List<SalesPaymentMethods> GetSalesPaymentMethodsReport(Guid EmployeeId, DateTime StartDate, DateTime EndDate, DateTime? PaginationValue, String SearchValue, bool salesDayFilter, bool pagination = true)
        {
            var parameters = new List<object>();
            string search_filter = "";
            if (SearchValue != "null")
            {
                // Here the search targets the employee name or the bank name instead of order code
                // and table.
                search_filter = " AND (LOWER(E.\"Name\") LIKE LOWER('%' || @search || '%') or LOWER(B.\"Name\") LIKE LOWER('%' || @search || '%')) ";
                parameters.Add(new NpgsqlParameter("search", SearchValue ?? ""));
            }
            // Unlike the other date fragments this one starts with "and", because the SQL before
            // it ends with the payment-method condition rather than AND.
            string filters_date_str = " and so.\"Date\"<= '" + EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND so.\"Date\">=  '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";

            if (salesDayFilter)
            {
                filters_date_str = " and so.\"SalesDay\"<= '" + EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND so.\"SalesDay\">=  '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";
            }

            // The where clause keeps only joined rows whose payment method is not 3. An order with
            // no payment row drops out, since comparing a null payment method is not true. Rows
            // are grouped by bank name and employee name, so several banks for one employee give
            // several rows, and the coalesce gives CASH only where no bank matched.
            string str = "select E.\"Name\" as \"EmployeeName\",sum(so.\"SubTotal\"+so.\"VatAmount\") as Total, coalesce(B.\"Name\",'CASH') as \"PaymentMethod\" from \"Documents\" so left join \"Documents\" payments on so.\"Id\" = payments.\"DocumentId\" inner join \"Employees\" E on so.\"SalesOrder_EmployeeId\" = E.\"Id\" left join \"Tables\" T on so.\"SalesOrder_TableId\" = T.\"Id\" left join \"Banks\" B on payments.\"BankId\" = B.\"Id\" where so.\"Discriminator\"='SalesOrder' AND(so.\"DamagedFlag\"=false or so.\"DamagedFlag\" is null) AND (so.\"StaffFlag\"=false or so.\"StaffFlag\" is null) AND payments.\"PaymentMethod\" not in (3) " + filters_date_str + ((EmployeeId.IsNullOrEmpty()) ? ("") : ("  AND so.\"SalesOrder_EmployeeId\"='" + EmployeeId.ToString() + "' ")) + search_filter + ((PaginationValue == null) ? ("") : ("  AND so.\"LastUpdated\"<'" + ((DateTime)PaginationValue).ToString("yyyy-MM-dd HH:mm:ss.ffffff") + "' ")) + " group by B.\"Name\",e.\"Name\"  order by  B.\"Name\",E.\"Name\" asc " + ((pagination == false) ? ("") : (" LIMIT 100"));

            return Context.SalesPaymentMethods.FromSqlRaw(str, parameters.ToArray()).AsNoTracking().ToList();
        }

        /// <summary>
        /// Returns one aggregate row for the same filters as GetSalesOrderAndPaymentTypesReport:
        /// either a money total or, with countTotal, a row count. Paging is not applied, so the
        /// figure covers the whole filtered range.
        /// </summary>
        public SalesOrderPaymentTotalsModelReport GetSalesOrderAndPaymentTypesReportTotals(Guid EmployeeId, PaymentMethod? PaymentMethod, DeliveryType? DeliveryType, DateTime StartDate, DateTime EndDate, String SearchValue, bool salesDayFilter, bool countTotal = false)
        {
            var parameters = new List<object>();
            string search_filter = "";
            if (SearchValue != "null")
            {
                search_filter = " AND (LOWER(so.\"Code\") LIKE LOWER('%' || @search || '%') or LOWER(B.\"Name\") LIKE LOWER('%' || @search || '%') or CAST(T.\"Number\" as TEXT) LIKE ('%' || @search || '%')) ";
                parameters.Add(new NpgsqlParameter("search", SearchValue ?? ""));
            }

            // Plain sum of order totals; it stays in use only when the requested method is Unpaid
            // and countTotal is false.
            string total_str = "SUM(so.\"SubTotal\"+so.\"VatAmount\") as \"Total\" ";

            // For any other method, or none, each order's total is reduced by the sum of its own
            // payment rows with PaymentMethod 3, read by a correlated subquery. Example: an order
            // of 100 with a method-3 payment row of 30 counts as 70, and one with no such row
            // counts as 100 because COALESCE turns the missing sum into 0.
            if (PaymentMethod == null || PaymentMethod != Dralaza.Pos.Entities.PaymentMethod.Unpaid)
            {
                total_str = "SUM((so.\"SubTotal\"+so.\"VatAmount\") - COALESCE((select SUM(\"SubTotal\"+\"VatAmount\") from \"Documents\" where \"Discriminator\"='Payment' and \"DocumentId\"=so.\"Id\" and \"PaymentMethod\"=3), 0)) as \"Total\" ";
            }

            // count() of a non-null expression counts rows, so Total then holds a number of rows
            // rather than money.
            if (countTotal)
                total_str = "count(so.\"SubTotal\"+so.\"VatAmount\") as \"Total\" ";

            string filters_date_str = " so.\"Date\"<= '" + EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND so.\"Date\">=  '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";

            if (salesDayFilter)
            {
                filters_date_str = " so.\"SalesDay\"<= '" + EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND so.\"SalesDay\">=  '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";
            }

            string payment_filter = "";
            if (PaymentMethod != null)
            {
                if (PaymentMethod == Dralaza.Pos.Entities.PaymentMethod.Fiscal)
                {
                    payment_filter = " AND (payments.\"PaymentMethod\"=" + ((int)PaymentMethod) + " OR so.\"IssuedFiscal\"=true) ";
                }
                else
                {
                    payment_filter = " AND payments.\"PaymentMethod\"=" + ((int)PaymentMethod) + " ";
                }
            }

            // Shared FROM and WHERE text with the same joins and filters as the list query, so
            // search and payment filters behave the same in both.
            string from_where = "from \"Documents\" so left join \"Documents\" payments on so.\"Id\" = payments.\"DocumentId\" inner join \"Employees\" E on so.\"SalesOrder_EmployeeId\" = E.\"Id\" left join \"Tables\" T on so.\"SalesOrder_TableId\" = T.\"Id\" left join \"Banks\" B on payments.\"BankId\" = B.\"Id\" where so.\"Discriminator\"='SalesOrder' AND (so.\"DamagedFlag\"=false or so.\"DamagedFlag\" is null) AND (so.\"StaffFlag\"=false or so.\"StaffFlag\" is null) AND " + filters_date_str + ((EmployeeId.IsNullOrEmpty()) ? ("") : ("  AND so.\"SalesOrder_EmployeeId\"='" + EmployeeId.ToString() + "' ")) + payment_filter + ((DeliveryType == null) ? ("") : ("  AND so.\"DeliveryType\"=" + ((int)DeliveryType) + " ")) + search_filter;
            // When counting, rows are counted straight over the join, so an order with two
            // matching payment rows counts twice. When summing, the filtered join only selects
            // order ids and the outer query sums over "Documents" where the id is in that set, so
            // each order's total is added once however many payment rows matched.
            string str = countTotal ? ("select " + total_str + from_where) : ("select " + total_str + "from \"Documents\" so where so.\"Id\" in (select so.\"Id\" " + from_where + ")");

            // An aggregate query with no GROUP BY returns one row even when nothing matches, with
            // SUM giving a null Total in that case.
            return Context.SalesOrderPaymentTotalsModelReport.FromSqlRaw(str, parameters.ToArray()).FirstOrDefault();
        }

        /// <summary>
        /// Lists the lines of one sales order with product name and line total, matched on the
        /// item's "SalesOrderId" column; combo component lines are left out by IsComboItem=false.
        /// </summary>
        public List<SalesOrderPaymentItemModelReport> GetSalesOrderPaymentItemModelReport(Guid SalesOrderId)
        {

            // TotalPrice is PricePerUnit times Quantity per line, e.g. 3 × 1.50 = 4.50. The
            // LastQuantity and LastUpdated columns are passed through as stored.
            string str = "SELECT \"Name\",\"PricePerUnit\"*\"Quantity\" as \"TotalPrice\",\"Quantity\", \"LastQuantity\", \"LastUpdated\", \"LastUpdatedQuantity\" FROM \"DocumentItems\" inner join  \"Products\" on \"DocumentItems\".\"ProductId\" = \"Products\".\"Id\" where \"SalesOrderId\" ='" + SalesOrderId.ToString() + "' and \"IsComboItem\"=false";

            return Context.SalesOrderPaymentItemModelReport.FromSqlRaw(str).AsNoTracking().ToList();
        }

        /// <summary>
        /// Aggregates sold item lines per product, price, voucher value, unit and category type, so
        /// one product sold at two prices yields two rows. With aggregate true the rows are also
        /// split per calendar day of the order. Sorted by product name, then total descending, with
        /// OFFSET and LIMIT paging.
        /// </summary>
        public List<ProductSalesReportModel> GetProductSalesReport(DateTime StartDate, DateTime EndDate, Guid? productId, int? CategoryType,
                                                                    Guid? CategoryId, int? PaginationValue, String SearchValue, List<Guid> specificProducts,
                                                                    int? filterPayment, bool salesDayFilter, bool aggregate, Guid? EmployeeId, bool pagination = true)
        {
            var parameters = new List<object>();
            string search_filter = "";
            if (SearchValue != "null")
            {
                // Search matches quantity, unit price or barcode as text, so it finds numeric
                // values rather than product names.
                search_filter = " AND (CAST(\"Quantity\" as TEXT) LIKE ('%' || @search || '%') or CAST(SI.\"PricePerUnit\" as TEXT) LIKE ('%' || @search || '%') or CAST(P.\"Barcode\" as TEXT) LIKE ('%' || @search || '%')) ";
                parameters.Add(new NpgsqlParameter("search", SearchValue ?? ""));
            }
            string specific_product_string = "";
            // specificProducts must not be null because Count is read directly. A non-empty list
            // becomes an IN list of quoted ids, e.g. two ids give IN ( 'id1','id2').
            if (specificProducts.Count > 0)
            {
                specific_product_string += " AND P.\"Id\" IN ( '" + string.Join("','", specificProducts) + "') ";
            }

            // Same inclusive Date range as the other sales reports, here on alias S for the order
            // document.
            string filters_date_str = " S.\"Date\"<= '" + EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND S.\"Date\">=  '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";

            if (salesDayFilter)
            {
                filters_date_str = " S.\"SalesDay\"<= '" + EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND S.\"SalesDay\">=  '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";
            }

            //exclude unpaid
            String payment_filter = " and Pa.\"PaymentMethod\" != 3 ";

            // Only 1 and 2 change the default; null or any other value keeps the default that
            // excludes method 3.
            if (filterPayment != null)
            {
                if (filterPayment == 1)
                {
                    //display just 3 unpaid
                    payment_filter = " and Pa.\"PaymentMethod\"=3 ";
                }
                else if (filterPayment == 2)
                {
                    //display just fiscal
                    payment_filter = " and (Pa.\"PaymentMethod\"=0 OR S.\"IssuedFiscal\"=true) ";
                }
            }

            // Grouping includes PricePerUnit and VoucherValue, so price changes and discounted
            // lines stay in separate rows.
            string group_by = " GROUP BY P.\"Name\", SI.\"ProductId\", P.\"Barcode\", SI.\"IsComboItem\", SI.\"PricePerUnit\", C.\"CategoryType\", pu.\"Name\", p.\"InnerCode\", SI.\"VoucherValue\"  ";

            // Adding date_trunc('day') to the grouping makes one row per product per day; the
            // SELECT below emits the same expression as "Day", and a null "Day" otherwise.
            if (aggregate)
            {
                group_by = " GROUP BY P.\"Name\", SI.\"ProductId\", P.\"Barcode\", SI.\"IsComboItem\", SI.\"PricePerUnit\", C.\"CategoryType\", date_trunc('day', S.\"Date\"), SI.\"VoucherValue\", pu.\"Name\", p.\"InnerCode\"  ";
            }


            // CategoryType 0 gets one fixed label and every other value the second. Category,
            // category type and employee filters are appended only when given. OFFSET takes the
            // integer PaginationValue as a row count rather than a timestamp.
            String str = "select P.\"Name\" as \"ProductName\", P.\"Barcode\" as \"Barcode\", P.\"InnerCode\" as \"InnerCode\", SI.\"PricePerUnit\", SUM(SI.\"PricePerUnit\"*SI.\"Quantity\") as \"Total\", SUM(SI.\"Quantity\") as \"Quantity\", pu.\"Name\" as \"Unit\", (CASE WHEN C.\"CategoryType\"=0 then 'Kuzhine' else 'Shank' end) as \"CategoryType\", SI.\"VoucherValue\", " +
                                ((aggregate) ? (" date_trunc('day', S.\"Date\") as \"Day\" ") : (" null as \"Day\" ")) +
                                "from \"DocumentItems\" SI inner join \"Documents\" S on S.\"Id\" = SI.\"DocumentId\" left join \"Documents\" Pa on Pa.\"DocumentId\" = S.\"Id\" inner join \"Products\" P on P.\"Id\" = SI.\"ProductId\" inner join \"ProductCategories\" C on C.\"Id\" = P.\"CategoryId\" left join \"ProductUnits\" as pu on pu.\"Id\"=P.\"UnitId\" where S.\"Discriminator\"='SalesOrder' AND (S.\"DamagedFlag\"=false or S.\"DamagedFlag\" is null) AND (S.\"StaffFlag\"=false or S.\"StaffFlag\" is null) and " + filters_date_str + payment_filter + ((CategoryId.IsNullOrEmpty()) ? ("") : (" and P.\"CategoryId\"='" + CategoryId + "' ")) + ((CategoryType == null) ? ("") : (" and C.\"CategoryType\"=" + CategoryType + " ")) + ((EmployeeId == null) ? ("") : (" and S.\"SalesOrder_EmployeeId\"='" + EmployeeId + "' ")) + specific_product_string + search_filter + group_by + "  ORDER BY \"ProductName\",  \"Total\" DESC " + ((PaginationValue == null) ? ("") : ("  OFFSET " + PaginationValue)) + ((pagination == false) ? ("") : (" LIMIT 100"));

            // Rows bind to ProductSalesReportModel by column alias, so the SELECT aliases must
            // keep their names.
            return Context.ProductSalesReportModel.FromSqlRaw(str, parameters.ToArray()).AsNoTracking().ToList();
        }

        /// <summary>
        /// Totals quantity and value per product for charting, with the same date, payment,
        /// category and employee filters as GetProductSalesReport but no search and no paging.
        /// </summary>
        public ProductSalesValuesReport GetProductSalesGraph(DateTime StartDate, DateTime EndDate, List<Guid> specificProducts, int? CategoryType, Guid? CategoryId, int? filterPayment, bool salesDayFilter, Guid? EmployeeId)
        {

            string specific_product_string = "";
            if (specificProducts.Count > 0)
            {
                // Naming products explicitly keeps combo component lines for those products; with
                // no list, only non-combo lines are counted.
                specific_product_string += " AND P.\"Id\" IN ( '" + string.Join("','", specificProducts) + "') ";
            }
            else
            {
                specific_product_string = " and di.\"IsComboItem\"=FALSE ";
            }

            string filters_date_str = " d.\"Date\"<= '" + EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND d.\"Date\">=  '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";

            if (salesDayFilter)
            {
                filters_date_str = " d.\"SalesDay\"<= '" + EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND d.\"SalesDay\">=  '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";
            }

            //exclude unpaid
            String payment_filter = " and payment.\"PaymentMethod\"!=3 ";

            // filterPayment 1 keeps only method 3, 2 keeps method 0 or fiscally issued orders,
            // anything else excludes method 3.
            if (filterPayment != null)
            {
                if (filterPayment == 1)
                {
                    //display just 3 unpaid
                    payment_filter = " and payment.\"PaymentMethod\"=3 ";
                }
                else if (filterPayment == 2)
                {
                    //display just fiscal
                    payment_filter = " and (payment.\"PaymentMethod\"=0 OR d.\"IssuedFiscal\"=true) ";
                }
            }

            // Grouped by product id, name and unit only, so unlike the report list all prices of
            // one product merge into a single Total and Quantity.
            String str = "select p.\"Name\", SUM(di.\"PricePerUnit\" * di.\"Quantity\") as \"Total\", sum(\"Quantity\") as \"Quantity\", u.\"Name\" as \"Unit\" from \"DocumentItems\" di inner join \"Products\" P on di.\"ProductId\" = P.\"Id\" inner join \"Documents\" d on di.\"DocumentId\" = d.\"Id\" left join \"Documents\" as payment on payment.\"DocumentId\" = d.\"Id\" inner join \"ProductCategories\" C on C.\"Id\" = P.\"CategoryId\" left join \"ProductUnits\" as u on u.\"Id\"=P.\"UnitId\" where d.\"Discriminator\"='SalesOrder' AND (d.\"DamagedFlag\"=false or d.\"DamagedFlag\" is null) AND (d.\"StaffFlag\"=false or d.\"StaffFlag\" is null) and " + filters_date_str + payment_filter + ((CategoryId.IsNullOrEmpty()) ? ("") : (" and P.\"CategoryId\"='" + CategoryId + "' ")) + ((CategoryType == null) ? ("") : (" and C.\"CategoryType\"=" + CategoryType + " ")) + ((EmployeeId == null) ? ("") : (" and d.\"SalesOrder_EmployeeId\"='" + EmployeeId + "' ")) + specific_product_string + "group by  p.\"Id\", p.\"Name\", u.\"Name\" ";

            var data = Context.ProductSalesValues.FromSqlRaw(String.Format(str)).AsNoTracking().ToList();

            // Wraps the rows in ProductSalesValuesReport.Data.
            return new ProductSalesValuesReport() { Data = data };
        }

        /// <summary>
        /// Breaks product sales down by calendar day and hour of the order "Date", with OFFSET and
        /// LIMIT paging.
        /// </summary>
        public List<ProductHourlySalesReportModel> GetProductHourlySalesReport(DateTime FromDate, DateTime ToDate, Guid? productId, Guid? CategoryId, int? PaginationValue, String SearchValue, bool filterWithoutPayment, bool salesDayFilter, bool pagination = true)
        {
            var parameters = new List<object>();
            string search_filter = "";
            // Unlike most methods here, a C# null also disables the search, so no empty-pattern
            // match is added.
            if (SearchValue != "null" && SearchValue != null)
            {
                search_filter = " AND (CAST(\"Quantity\" as TEXT) LIKE ('%' || @search || '%') or CAST(SI.\"PricePerUnit\" as TEXT) LIKE ('%' || @search || '%')) ";
                parameters.Add(new NpgsqlParameter("search", SearchValue));
            }

            // ToDate is the upper bound and FromDate the lower; salesDayFilter swaps the column to
            // "SalesDay" with the same bounds.
            string filters_date_str = " S.\"Date\"<= '" + ToDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND S.\"Date\">=  '" + FromDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";

            if (salesDayFilter)
            {
                filters_date_str = " S.\"SalesDay\"<= '" + ToDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND S.\"SalesDay\">=  '" + FromDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";
            }

            // filterWithoutPayment false excludes payment method 3 and true keeps only method 3.
            // Grouping by date_trunc('day') and date_trunc('hour') gives one row per product,
            // price and voucher for each hour of each day, e.g. sales at 14:10 and 14:50 on the
            // same day share the 14:00 bucket.
            String str = "select P.\"Name\" as \"ProductName\",  SI.\"PricePerUnit\", SUM(SI.\"PricePerUnit\"*SI.\"Quantity\") as \"Total\", SUM(SI.\"Quantity\") as \"Quantity\", date_trunc('day', S.\"Date\") as \"Day\", date_trunc('hour',  S.\"Date\") as \"Hour\", SI.\"VoucherValue\", u.\"Name\" as \"Unit\" from \"DocumentItems\" SI inner join \"Documents\" S on S.\"Id\" = SI.\"DocumentId\" left join \"Documents\" Pa on S.\"Id\" = Pa.\"DocumentId\" inner join \"Products\" P on P.\"Id\" = SI.\"ProductId\" left join \"ProductUnits\" as u on u.\"Id\"=P.\"UnitId\" where  S.\"Discriminator\"='SalesOrder' AND (S.\"DamagedFlag\"=false or S.\"DamagedFlag\" is null) AND (S.\"StaffFlag\"=false or S.\"StaffFlag\" is null) and " + filters_date_str + ((productId.IsNullOrEmpty()) ? ("") : ("  AND SI.\"ProductId\"='" + productId + "'")) + ((filterWithoutPayment == false) ? (" and Pa.\"PaymentMethod\"!=3 ") : (" and Pa.\"PaymentMethod\"=3 ")) + ((CategoryId.IsNullOrEmpty()) ? ("") : (" and P.\"CategoryId\"='" + CategoryId + "' ")) + search_filter + " GROUP BY P.\"Name\", SI.\"ProductId\", SI.\"IsComboItem\", SI.\"PricePerUnit\", date_trunc('day', S.\"Date\"), date_trunc('hour',  S.\"Date\"), SI.\"VoucherValue\", u.\"Name\"  " + ((PaginationValue == null) ? ("") : ("  OFFSET " + PaginationValue)) + ((pagination == false) ? ("") : (" LIMIT 100"));

            return Context.ProductHourlySalesReportModel.FromSqlRaw(str, parameters.ToArray()).AsNoTracking().ToList();
        }

        /// <summary>
        /// Chart data for hourly sales: filters on "Date" or "SalesDay", but buckets by the hour of
        /// the order's "LastUpdated".
        /// </summary>
        public ProductHourlySalesGraphModel GetProductHourlySalesGraph(DateTime FromDate, DateTime ToDate, Guid? productId, Guid? CategoryId, bool filterWithoutPayment, bool salesDayFilter)
        {
            string filters_date_str = " S.\"Date\"<= '" + ToDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND S.\"Date\">=  '" + FromDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";

            if (salesDayFilter)
            {
                filters_date_str = " S.\"SalesDay\"<= '" + ToDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND S.\"SalesDay\">=  '" + FromDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";
            }

            // "Hour" is the hour of LastUpdated formatted as HH24:MI, such as 09:00. Because the
            // grouping also includes the day and the price, the same label can appear in several
            // rows, one per day and price. Without productId, combo component lines are excluded;
            // with it, only that product's lines are counted.
            String str = "select P.\"Name\" as \"ProductName\", SUM(SI.\"PricePerUnit\"*SI.\"Quantity\") as \"Total\", SUM(SI.\"Quantity\") as \"Quantity\", to_char(date_trunc('hour',  S.\"LastUpdated\"), 'HH24:MI') as \"Hour\", u.\"Name\" as \"Unit\" from \"DocumentItems\" SI inner join \"Documents\" S on S.\"Id\" = SI.\"DocumentId\" inner join \"Products\" P on P.\"Id\" = SI.\"ProductId\" left join \"Documents\" as payment on payment.\"DocumentId\" = S.\"Id\" left join \"ProductUnits\" as u on u.\"Id\"=P.\"UnitId\" where  S.\"Discriminator\"='SalesOrder' AND (S.\"DamagedFlag\"=false or S.\"DamagedFlag\" is null) AND (S.\"StaffFlag\"=false or S.\"StaffFlag\" is null) and " + filters_date_str + ((productId.IsNullOrEmpty()) ? (" AND SI.\"IsComboItem\"=false ") : ("  AND SI.\"ProductId\"='" + productId + "'")) + ((CategoryId.IsNullOrEmpty()) ? ("") : (" and P.\"CategoryId\"='" + CategoryId + "' ")) + ((filterWithoutPayment == false) ? (" and payment.\"PaymentMethod\"!=3 ") : (" and payment.\"PaymentMethod\"=3 ")) + " GROUP BY P.\"Name\", SI.\"ProductId\", SI.\"IsComboItem\", SI.\"PricePerUnit\", date_trunc('day', S.\"LastUpdated\"), date_trunc('hour',  S.\"LastUpdated\"), u.\"Name\" ";

            var data = Context.ProductHourlySalesGraphValues.FromSqlRaw(str).AsNoTracking().ToList();

            // Wraps the rows in ProductHourlySalesGraphModel.Data.
            return new ProductHourlySalesGraphModel() { Data = data };
        }

        /// <summary>
        /// Sums product sales that fall inside a daily time window across a date range, grouped by
        /// product, price, voucher and unit without any day column. salesDayFilter is accepted but
        /// the filter below always uses "Date".
        /// </summary>
        public List<ProductBetweenHoursSalesReportModel> GetProductBetweenHoursSalesReport(DateTime FromDate, DateTime ToDate, Guid? productId, Guid? CategoryId, int? PaginationValue, String SearchValue, bool filterWithoutPayment, bool salesDayFilter, bool pagination = true)
        {
            var parameters = new List<object>();
            string search_filter = "";
            // A C# null also disables the search here, as in the hourly report.
            if (SearchValue != "null" && SearchValue != null)
            {
                search_filter = " AND (CAST(\"Quantity\" as TEXT) LIKE ('%' || @search || '%') or CAST(SI.\"PricePerUnit\" as TEXT) LIKE ('%' || @search || '%')) ";
                parameters.Add(new NpgsqlParameter("search", SearchValue));
            }

            // Two conditions combine: the time of day must be between the two times and the full
            // timestamp between the two dates. Example: from 08:00 on one day to 12:00 two days
            // later keeps only sales made between 08:00 and 12:00 on each of those three days.
            string filters_date_str = " cast(S.\"Date\" as time) <= '" + ToDate.ToString("HH:mm:ss.fff") + "' and cast(S.\"Date\" as time) >= '" + FromDate.ToString("HH:mm:ss.fff") + "' and  S.\"Date\"<= '" + ToDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND S.\"Date\">=  '" + FromDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";

            // The same payment switch as the hourly report: without filterWithoutPayment method 3
            // is excluded, with it only method 3 is kept.
            String str = "select P.\"Name\" as \"ProductName\",  SI.\"PricePerUnit\", SUM(SI.\"PricePerUnit\"*SI.\"Quantity\") as \"Total\", SUM(SI.\"Quantity\") as \"Quantity\", SI.\"VoucherValue\", u.\"Name\" as \"Unit\" from \"DocumentItems\" SI inner join \"Documents\" S on S.\"Id\" = SI.\"DocumentId\" left join \"Documents\" Pa on S.\"Id\" = Pa.\"DocumentId\" inner join \"Products\" P on P.\"Id\" = SI.\"ProductId\" left join \"ProductUnits\" as u on u.\"Id\"=P.\"UnitId\" where  S.\"Discriminator\"='SalesOrder' AND (S.\"DamagedFlag\"=false or S.\"DamagedFlag\" is null) AND (S.\"StaffFlag\"=false or S.\"StaffFlag\" is null) and " + filters_date_str + ((productId.IsNullOrEmpty()) ? ("") : ("  AND SI.\"ProductId\"='" + productId + "'")) + ((filterWithoutPayment == false) ? (" and Pa.\"PaymentMethod\"!=3 ") : (" and Pa.\"PaymentMethod\"=3 ")) + ((CategoryId.IsNullOrEmpty()) ? ("") : (" and P.\"CategoryId\"='" + CategoryId + "' ")) + search_filter + " GROUP BY P.\"Name\", SI.\"ProductId\", SI.\"IsComboItem\", SI.\"PricePerUnit\", SI.\"VoucherValue\", u.\"Name\" " + ((PaginationValue == null) ? ("") : ("  OFFSET " + PaginationValue)) + ((pagination == false) ? ("") : (" LIMIT 100"));

            return Context.ProductBetweenHoursSalesReportModel.FromSqlRaw(str, parameters.ToArray()).AsNoTracking().ToList();
        }

        /// <summary>
        /// One Total and Quantity for the same time window and filters as the between-hours list,
        /// with no search and no paging.
        /// </summary>
        public ProductBetweenHoursSalesReportTotalsModel GetProductBetweenHoursSalesReportTotals(DateTime FromDate, DateTime ToDate, Guid? productId, Guid? CategoryId, bool filterWithoutPayment, bool salesDayFilter)
        {
            string filters_date_str = " cast(S.\"Date\" as time) <= '" + ToDate.ToString("HH:mm:ss.fff") + "' and cast(S.\"Date\" as time) >= '" + FromDate.ToString("HH:mm:ss.fff") + "' and  S.\"Date\"<= '" + ToDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND S.\"Date\">=  '" + FromDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";

            // Without productId this query adds IsComboItem=false, while the list query adds no
            // combo condition, so both must be checked when totals and rows are compared.
            String str = "select SUM(SI.\"PricePerUnit\"*SI.\"Quantity\") as \"Total\", SUM(SI.\"Quantity\") as \"Quantity\" from \"DocumentItems\" SI inner join \"Documents\" S on S.\"Id\" = SI.\"DocumentId\" inner join \"Products\" P on P.\"Id\" = SI.\"ProductId\" left join \"Documents\" as payment on payment.\"DocumentId\" = S.\"Id\" where  S.\"Discriminator\"='SalesOrder' AND (S.\"DamagedFlag\"=false or S.\"DamagedFlag\" is null) AND (S.\"StaffFlag\"=false or S.\"StaffFlag\" is null) and " + filters_date_str + ((productId.IsNullOrEmpty()) ? (" AND SI.\"IsComboItem\"=false ") : ("  AND SI.\"ProductId\"='" + productId + "'")) + ((CategoryId.IsNullOrEmpty()) ? ("") : (" and P.\"CategoryId\"='" + CategoryId + "' ")) + ((filterWithoutPayment == false) ? (" and payment.\"PaymentMethod\"!=3 ") : (" and payment.\"PaymentMethod\"=3 "));

            // The aggregate always returns one row; its sums are null when nothing matches.
            return Context.ProductBetweenHoursSalesReportTotalsModel.FromSqlRaw(str).AsNoTracking().FirstOrDefault();
        }

        /// <summary>
        /// Lists confirmed vendor purchases (Status 1) newest first by "Date", with the vendor
        /// left-joined so a purchase without a vendor still appears.
        /// </summary>
        public List<VendorPurchasesReportModel> GetPruchasesReport(DateTime StartDate, DateTime EndDate, Guid? VendorId, DateTime? PaginationValue, String SearchValue, bool pagination = true)
        {
            var parameters = new List<object>();
            string search_filter = "";
            if (SearchValue != "null")
            {
                // Search covers vendor name, invoice number and document code, each
                // case-insensitively.
                search_filter = " AND (LOWER(V.\"Name\") LIKE LOWER('%' || @search || '%') or LOWER(so.\"InvoiceNumber\") LIKE LOWER('%' || @search || '%') or LOWER(so.\"Code\") LIKE LOWER('%' || @search || '%')) ";
                parameters.Add(new NpgsqlParameter("search", SearchValue ?? ""));
            }

            // Keyset paging here runs on "Date" rather than "LastUpdated": the caller passes the
            // Date of the last row it received.
            String str = "select so.\"Id\" ,so.\"Code\",so.\"Date\",so.\"Description\", V.\"Name\" as \"VendorName\",(so.\"SubTotal\"+so.\"VatAmount\") as \"Total\",so.\"VatAmount\" as \"Vat\", so.\"SubTotal\", so.\"InvoiceNumber\", so.\"InvoiceDate\", so.\"PurchaseInvoicePayment\" from \"Documents\" so left join \"Vendors\" V on so.\"VendorId\" = V.\"Id\" where so.\"Discriminator\"='VendorPurchase' AND so.\"Status\"=1 AND so.\"Date\"<= '" + EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND so.\"Date\">=  '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' " + ((VendorId.IsNullOrEmpty()) ? ("") : ("  AND so.\"VendorId\"='" + VendorId + "'")) + search_filter + ((PaginationValue == null) ? ("") : ("  AND so.\"Date\"<'" + ((DateTime)PaginationValue).ToString("yyyy-MM-dd HH:mm:ss.ffffff") + "' ")) + " ORDER BY so.\"Date\" DESC " + ((pagination == false) ? ("") : (" LIMIT 100"));

            return Context.VendorPurchasesReportModel.FromSqlRaw(str, parameters.ToArray()).AsNoTracking().ToList();
        }
        /// <summary>
        /// Sums total, VAT, subtotal and PurchaseInvoicePayment over the same purchases, vendor and
        /// search filters as the list, without paging.
        /// </summary>
        public VendorPurchasesReportTotalsModel GetPruchasesReportTotals(DateTime StartDate, DateTime EndDate, Guid? VendorId, String SearchValue)
        {
            var parameters = new List<object>();
            string search_filter = "";
            if (SearchValue != "null")
            {
                search_filter = " AND (LOWER(V.\"Name\") LIKE LOWER('%' || @search || '%') or LOWER(so.\"InvoiceNumber\") LIKE LOWER('%' || @search || '%') or LOWER(so.\"Code\") LIKE LOWER('%' || @search || '%')) ";
                parameters.Add(new NpgsqlParameter("search", SearchValue ?? ""));
            }

            String str = "select SUM(so.\"SubTotal\"+so.\"VatAmount\") as \"Total\", SUM(so.\"VatAmount\") as \"VatAmount\", SUM(so.\"SubTotal\") as \"SubTotal\", SUM(so.\"PurchaseInvoicePayment\") as \"PurchaseInvoicePayment\" from \"Documents\" so left join \"Vendors\" V on so.\"VendorId\" = V.\"Id\" where so.\"Discriminator\"='VendorPurchase' AND so.\"Status\"=1 AND so.\"Date\"<= '" + EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND so.\"Date\">=  '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' " + ((VendorId.IsNullOrEmpty()) ? ("") : ("  AND so.\"VendorId\"='" + VendorId + "'")) + search_filter;

            return Context.VendorPurchasesReportTotalsModel.FromSqlRaw(str, parameters.ToArray()).AsNoTracking().FirstOrDefault();
        }

        /// <summary>
        /// Lines of one purchase document, matched on "DocumentId"; it returns unit price and
        /// quantity, and the caller multiplies them for a line total.
        /// </summary>
        public List<VendorPurchasesItemsReportModel> GetPurchaseItemsReport(Guid vendorPurchaseId)
        {

            string str = "SELECT \"Name\",\"PricePerUnit\",\"Quantity\" FROM \"DocumentItems\" inner join  \"Products\" on \"DocumentItems\".\"ProductId\" = \"Products\".\"Id\" where \"DocumentId\" ='" + vendorPurchaseId.ToString() + "'";

            return Context.VendorPurchasesItemsReportModel.FromSqlRaw(str).AsNoTracking().ToList();
        }

        public List<ProductPurchaseReportModel> GetPurchaseProductsReport(DateTime StartDate, DateTime EndDate, Guid? VendorId)
        {
            // Groups confirmed purchase lines per product in the range. Price is a
            // quantity-weighted average: 10 units at 2.00 and 30 at 3.00 give (20 + 90) / 40 =
            // 2.75.
            String str = "select p.\"Name\" as \"ProductName\", sum(di.\"Quantity\") as \"Quantity\", sum(di.\"Quantity\"*di.\"PricePerUnit\")/sum(di.\"Quantity\") as \"Price\" from \"Documents\" as d inner join \"DocumentItems\" as di on di.\"DocumentId\"=d.\"Id\" left join \"Vendors\" as v on v.\"Id\"=d.\"VendorId\" inner join \"Products\" as p on p.\"Id\"=di.\"ProductId\" where d.\"Discriminator\"='VendorPurchase' AND d.\"Status\"=1 AND d.\"Date\"<= '" + EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND d.\"Date\">=  '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' " + ((VendorId.IsNullOrEmpty()) ? ("") : ("  AND d.\"VendorId\"='" + VendorId + "'")) + "group by p.\"Id\" ";

            return Context.ProductPurchaseReportModel.FromSqlRaw(str).AsNoTracking().ToList();
        }

        /// <summary>
        /// Lists confirmed stock-change documents that are not stock resets, newest first, with
        /// keyset paging on "Date" and search on the code.
        /// </summary>
        public List<StockChangesReportModel> GetStockChangesReport(DateTime StartDate, DateTime EndDate, DateTime? PaginationValue, String SearchValue, bool pagination = true)
        {
            var parameters = new List<object>();
            string search_filter = "";
            if (SearchValue != "null")
            {
                search_filter = " AND LOWER(so.\"Code\") LIKE LOWER('%' || @search || '%') ";
                parameters.Add(new NpgsqlParameter("search", SearchValue ?? ""));
            }

            String str = "select so.\"Id\" ,so.\"Code\",so.\"Date\",so.\"Description\",so.\"PointEmployeeName\" from \"Documents\" so where so.\"Discriminator\"='StockChange' AND so.\"IsStockReset\"=false AND so.\"Status\"=1 AND so.\"Date\"<= '" + EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND so.\"Date\">=  '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' " + search_filter + ((PaginationValue == null) ? ("") : ("  AND so.\"Date\"<'" + ((DateTime)PaginationValue).ToString("yyyy-MM-dd HH:mm:ss.ffffff") + "' ")) + " ORDER BY so.\"Date\" DESC " + ((pagination == false) ? ("") : (" LIMIT 100"));

            return Context.StockChangesReportModel.FromSqlRaw(str, parameters.ToArray()).AsNoTracking().ToList();
        }

        public List<StockChangesItemsReportModel> GetStockChangesItemsReport(Guid stockChangeId)
        {

            // Lines of one stock change come from "StockChangeItems", not "DocumentItems", matched
            // by "DocumentId".
            String str = "SELECT \"Name\", \"Quantity\" FROM \"StockChangeItems\" S inner join  \"Products\" on S.\"ProductId\" = \"Products\".\"Id\" where \"DocumentId\" ='" + stockChangeId.ToString() + "'";

            return Context.StockChangesItemsReportModel.FromSqlRaw(str).AsNoTracking().ToList();
        }
        /// <summary>
        /// Lists employee shifts from "EmployeeClockTimes" whose clock-in falls in the range, with
        /// a computed cash difference. Type 0 and 1 filter on the reconciled status, 2 keeps shifts
        /// with a negative difference, 3 those with a positive one.
        /// </summary>
        public List<HandoutsReportModel> GetHandoutsReport(DateTime StartDate, DateTime EndDate, int? Type, DateTime? PaginationValue, String SearchValue, bool pagination = true)
        {
            var parameters = new List<object>();
            string search_filter = "";
            if (SearchValue != "null")
            {
                // Search covers the shift employee's name (E) and the name of the employee linked
                // through the user id (EM).
                search_filter = " AND (LOWER(E.\"Name\") LIKE LOWER('%' || @search || '%') or LOWER(EM.\"Name\") LIKE LOWER('%' || @search || '%')) ";
                parameters.Add(new NpgsqlParameter("search", SearchValue ?? ""));
            }
            // Only the first configuration record is read. When none exists, the default formula
            // stays, in which bank money counts as cash.
            var posConfig = _posConfigurationRepository.Search().FirstOrDefault();

            // Difference = handover − ((sales + starting) − expenses), rounded to 2 places, with a
            // missing handover counting as 0. Example: handover 480, sales 500, starting 50,
            // expenses 60 gives 480 − 490 = −10.
            var difference = "ROUND((COALESCE(EC.\"HandoverAmount\", 0) -((EC.\"SalesAmount\" + EC.\"StartingAmount\") -EC.\"Expenses\"))::numeric, 2) as \"Difference\" ";
            var bank_term = "";
            if (posConfig != null && !posConfig.IncludeBankAmountHandouts)
            {
                // With bank amounts excluded from the handover, BankAmount is also subtracted from
                // the expected cash. The example above with BankAmount 20 gives 480 − 470 = 10.
                difference = "ROUND((COALESCE(EC.\"HandoverAmount\", 0) -((EC.\"SalesAmount\" + EC.\"StartingAmount\") - EC.\"BankAmount\" - EC.\"Expenses\"))::numeric, 2) as \"Difference\" ";
                // bank_term carries the same subtraction into the Type 2 and 3 filters, so the
                // sign they test matches the Difference column shown.
                bank_term = " - EC.\"BankAmount\"";
            }

            // Type 0 and 1 become Status=False or Status=True through Convert.ToBoolean, which
            // maps 0 to false and any other value to true. Keyset paging here moves forward:
            // ClockInTime must be later than the value and rows are sorted oldest first, so the
            // caller passes the last ClockInTime it received.
            String str = "select EC.\"Id\" as \"EmployeeClocktimeId\", EC.\"EmployeeId\", EC.\"ClockInTime\",  EC.\"ClockOutTime\", EC.\"StartingAmount\", EC.\"ClockTimeType\", EC.\"SalesAmount\", EC.\"FreeAmount\", EC.\"BankAmount\", EC.\"HandoverAmount\", EC.\"Expenses\", EC.\"Description\", EC.\"Damages\", E.\"Name\" as \"EmployeeName\", EM.\"Name\" as \"UserName\", EC.\"PayseraAmount\", EC.\"SwintoAmount\", EC.\"DeliveryAmount\", EC.\"DuePaymentAmount\", EC.\"ServiceFee\",  CASE WHEN EC.\"Status\"=true THEN 'Barazuar' ELSE 'Jo barazuar' END as \"Status\", " +
                            difference +
                            "from \"EmployeeClockTimes\" EC left join \"Employees\" E on E.\"Id\" = EC.\"EmployeeId\" left join \"Employees\" EM on EM.\"UserId\" = EC.\"UserId\" where EC.\"ClockInTime\"<= '" + EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND EC.\"ClockInTime\">=  '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' " +
                            ((Type == 0 || Type == 1) ? ("  AND EC.\"Status\"=" + Convert.ToBoolean(Type).ToString()) : ("")) +
                            ((Type != null && Type == 2) ? ("  AND (ROUND((COALESCE(EC.\"HandoverAmount\", 0) - ((EC.\"SalesAmount\" + EC.\"StartingAmount\")" + bank_term + " - EC.\"Expenses\"))::numeric, 2) < 0)") : ("")) +
                            ((Type != null && Type == 3) ? ("  AND (ROUND((COALESCE(EC.\"HandoverAmount\", 0) - ((EC.\"SalesAmount\" + EC.\"StartingAmount\")" + bank_term + " - EC.\"Expenses\"))::numeric, 2) > 0)") : ("")) +
                            search_filter +
                            ((PaginationValue == null) ? ("") : ("  AND EC.\"ClockInTime\">'" + ((DateTime)PaginationValue).ToString("yyyy-MM-dd HH:mm:ss.ffffff") + "' ")) +
                            " ORDER BY EC.\"ClockInTime\" " +
                            ((pagination == false) ? ("") : (" LIMIT 100"));


            return Context.HandoutsReportModel.FromSqlRaw(str, parameters.ToArray()).AsNoTracking().ToList();
        }
        /// <summary>
        /// One totals row over the same shifts and Type and search filters as GetHandoutsReport,
        /// without paging.
        /// </summary>
        public HandoutsReportTotalsModel GetHandoutsReportTotals(DateTime StartDate, DateTime EndDate, int? Type, String SearchValue)
        {
            var parameters = new List<object>();
            string search_filter = "";
            if (SearchValue != "null")
            {
                search_filter = " AND (LOWER(E.\"Name\") LIKE LOWER('%' || @search || '%') or LOWER(EM.\"Name\") LIKE LOWER('%' || @search || '%')) ";
                parameters.Add(new NpgsqlParameter("search", SearchValue ?? ""));
            }

            var posConfig = _posConfigurationRepository.Search().FirstOrDefault();

            // Here the Difference is the sum of unrounded per-shift differences, while the Type
            // filters still test each shift's value rounded to 2 places.
            var difference = "SUM((COALESCE(EC.\"HandoverAmount\", 0) -((EC.\"SalesAmount\" + EC.\"StartingAmount\") -EC.\"Expenses\"))::numeric) as \"Difference\" ";
            var bank_term = "";
            if (posConfig != null && !posConfig.IncludeBankAmountHandouts)
            {
                difference = "SUM((COALESCE(EC.\"HandoverAmount\", 0) -((EC.\"SalesAmount\" + EC.\"StartingAmount\") - EC.\"BankAmount\" - EC.\"Expenses\"))::numeric) as \"Difference\" ";
                bank_term = " - EC.\"BankAmount\"";
            }

            String str = "select SUM(EC.\"StartingAmount\") as \"StartingAmount\", SUM(EC.\"Expenses\") as \"Expenses\", SUM(EC.\"BankAmount\") as \"BankAmount\", SUM(EC.\"SalesAmount\") as \"SalesAmount\", SUM(EC.\"FreeAmount\") as \"FreeAmount\", SUM(EC.\"DuePaymentAmount\") as \"DuePaymentAmount\", SUM(EC.\"HandoverAmount\") as \"HandoverAmount\", SUM(EC.\"Damages\") as \"Damages\", SUM(EC.\"ServiceFee\") as \"ServiceFee\", " +
                           difference +
                           "from \"EmployeeClockTimes\" EC left join \"Employees\" E on E.\"Id\" = EC.\"EmployeeId\" left join \"Employees\" EM on EM.\"UserId\" = EC.\"UserId\" where EC.\"ClockInTime\"<= '" + EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND EC.\"ClockInTime\">=  '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' " +
                           ((Type == 0 || Type == 1) ? ("  AND EC.\"Status\"=" + Convert.ToBoolean(Type).ToString()) : ("")) +
                           ((Type != null && Type == 2) ? ("  AND (ROUND((COALESCE(EC.\"HandoverAmount\", 0) - ((EC.\"SalesAmount\" + EC.\"StartingAmount\")" + bank_term + " - EC.\"Expenses\" ))::numeric, 2) < 0)") : ("")) +
                           ((Type != null && Type == 3) ? ("  AND (ROUND((COALESCE(EC.\"HandoverAmount\", 0) - ((EC.\"SalesAmount\" + EC.\"StartingAmount\")" + bank_term + " - EC.\"Expenses\"))::numeric, 2) > 0)") : ("")) +
                           search_filter;


            // The asynchronous query is waited on and its single aggregate row returned; SUM
            // values are null when no shift matches.
            return Context.HandoutsReportTotalsModel.FromSqlRaw(str, parameters.ToArray()).AsNoTracking().FirstOrDefaultAsync().Result;
        }

        /// <summary>
        /// Current stock per product as of ToDate: the sum of stock movement quantities since the
        /// latest stock reset, with OFFSET and LIMIT paging.
        /// </summary>
        public List<StocksReportModel> GetStockReport(DateTime ToDate, int? PaginationValue, String SearchValue, bool pagination = true)
        {
            string search_filter = "";

            if (SearchValue != "null")
            {
                // The search text is placed directly inside the LIKE pattern with single quotes
                // removed, so "O'Neil" is matched as "ONeil". It searches product name and inner
                // code.
                search_filter = " AND (LOWER(P.\"Name\") LIKE LOWER('%" + SearchValue.Replace("'", "") + "%') OR LOWER(P.\"InnerCode\") LIKE LOWER('%" + SearchValue.Replace("'", "") + "%')) ";
            }

            // The latest reset date over all StockReset rows, loaded into memory before Max. With
            // no resets, DefaultIfEmpty yields DateTime's default value, so the lower bound then
            // admits every movement.
            var lastStockResetDate = Context.StockReset.Select(g => g.Date).ToList().DefaultIfEmpty().Max();

            // Appended to search_filter so it applies whether or not a search was given; only
            // movements whose document date is on or after the last reset are summed.
            search_filter += string.Format(" AND  CASE WHEN D IS NULL THEN TRUE ELSE D.\"Date\">='{0}' END ", lastStockResetDate.ToString("yyyy-MM-dd HH:mm:ss.fff"));

            // Quantity is the sum of "Stocks" rows between the reset and ToDate. "Date" and
            // "LastStockMovementDate" are both the database's now() and LastStockMovementQuantity
            // is 0 on every row. Products with a blank name or Deleted=true are left out, and unit
            // and VAT joins are left joins so products without them still appear.
            String str = "select P.\"Name\" as \"ProductName\", P.\"PurchasePriceWithoutVat\" as \"PurchasePrice\", P.\"InnerCode\" as \"ProductInnerCode\",  PU.\"Name\" as \"Unit\",  SUM(S.\"Quantity\") as \"Quantity\", now() as \"Date\", now() as \"LastStockMovementDate\", 0 as \"LastStockMovementQuantity\",P.\"Price\" from \"Stocks\" S inner join \"Documents\" D on D.\"Id\" = S.\"DocumentId\" inner join \"Products\" P on P.\"Id\" = S.\"ProductId\" left join \"ProductUnits\" PU on PU.\"Id\" = P.\"UnitId\" left join \"Vats\" V on V.\"Id\" = P.\"VatId\" where D.\"Date\"<= '" + ToDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND LENGTH(TRIM(P.\"Name\")) > 0 and P.\"Deleted\"=false " + search_filter + "group by S.\"ProductId\", P.\"Name\", P.\"InnerCode\", PU.\"Name\", V.\"Level\", P.\"PurchasePriceWithoutVat\", P.\"Price\" " + ((PaginationValue == null) ? ("") : ("  OFFSET " + PaginationValue)) + ((pagination == false) ? ("") : (" LIMIT 100"));

            return Context.StocksReportModel.FromSqlRaw(str).AsNoTracking().ToList();
        }

        /// <summary>
        /// Stock per product for charting, counted from the latest reset with no upper date bound,
        /// so it reflects all movements up to now.
        /// </summary>
        public List<StockGraphModel> GetStockGraph(DateTime ToDate)
        {
            // Same reset lookup as GetStockReport: the default DateTime value when no reset
            // exists, which includes every movement.
            var lastStockResetDate = Context.StockReset.Select(g => g.Date).ToList().DefaultIfEmpty().Max();

            String str = string.Format("select P.\"Name\" as \"ProductName\",  SUM(S.\"Quantity\") as \"Quantity\", PU.\"Name\" as \"Unit\" from \"Stocks\" S left join \"Documents\" D on D.\"Id\" = S.\"DocumentId\" left join \"Products\" P on P.\"Id\" = S.\"ProductId\" left join \"ProductUnits\" PU on P.\"UnitId\" = PU.\"Id\" where D.\"Date\">= '{0}' AND LENGTH(TRIM(P.\"Name\")) > 0 and P.\"Deleted\"=false group by S.\"ProductId\", P.\"Name\", PU.\"Name\" ", lastStockResetDate.ToString("yyyy-MM-dd HH:mm:ss.fff"));

            return Context.StockGraphModel.FromSqlRaw(str).AsNoTracking().ToList();
        }

        //Thereshold
        public object StockReportThreshold(bool byCount)
        {
            // Unlike the other stock reports, only resets with Closed set are considered here.
            var lastStockResetDate = Context.StockReset.Where(g => g.Closed).Select(g => g.Date).ToList().DefaultIfEmpty().Max();

            // HAVING keeps products whose summed quantity is at or below the threshold: with
            // threshold 5, a sum of 4 or 5 is listed and 6 is not. Rows are ordered by the trimmed
            // product name.
            string str = string.Format("SELECT \"ProductId\" AS  \"Id\",P.\"Name\" as  \"Product\",Unit.\"Name\" as  \"Unit\", SUM(\"Quantity\") as  \"Quantity\" , \"StockThreshold\" FROM " +
                " \"Stocks\"       INNER JOIN  \"Documents\" on  \"Stocks\".\"DocumentId\" =  \"Documents\".\"Id\"       " +
                "INNER JOIN   \"Products\" P on  \"Stocks\".\"ProductId\" = P.\"Id\"       " +
                "LEFT JOIN  \"ProductUnits\" Unit on P.\"UnitId\" = Unit.\"Id\"  " +
                "WHERE  \"Date\" >= '{0}'" +
                "GROUP BY  \"ProductId\",P.\"Name\", Unit.\"Name\",\"StockThreshold\"  " +
                "HAVING SUM(\"Quantity\") <= \"StockThreshold\" " +
                "ORDER BY trim(P.\"Name\")  ",
                lastStockResetDate.ToString("yyyy-MM-dd HH:mm:ss.fff")
                );

            // For the count, EF Core composes Count over the raw query, so the database returns
            // the number of rows rather than the rows themselves.
            if (byCount)
                return new { count = Context.StockThresholdModel.FromSqlRaw(str).AsNoTracking().AsQueryable().Count() };
            else
                return Context.StockThresholdModel.FromSqlRaw(str).AsNoTracking().ToList();
        }

        /// <summary>
        /// Per employee: total sales since the date bound plus that employee's best-selling product
        /// and its quantity, ordered by total, then top quantity, then name.
        /// </summary>
        public List<EmployeesReportModel> GetEmployeesReport(DateTime StartDate, DateTime EndDate, Guid? EmployeeId, bool salesDayFilter)
        {
            string filters_date_str = " D.\"Date\"<= '" + EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND D.\"Date\">=  '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";
            // A second date fragment written for the inner subquery's alias DD, kept in step with
            // the outer one when salesDayFilter swaps the column.
            var filters_date_str_inner = " DD.\"Date\"<= '" + EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND DD.\"Date\">=  '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";

            if (salesDayFilter)
            {
                filters_date_str = " D.\"SalesDay\"<= '" + EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND D.\"SalesDay\">=  '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";
                filters_date_str_inner = " DD.\"SalesDay\"<= '" + EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND DD.\"SalesDay\">=  '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";
            }

            // The inner query sums item quantities per employee and product, and DISTINCT ON
            // keeps, per employee, the first row after sorting by quantity descending, i.e. the
            // top product; e.g. 12 colas and 9 waters yields the cola with 12. It applies only the
            // discriminator and date conditions. Because it is inner-joined, an employee with no
            // item lines in the range is absent from the result.
            string str = "select E.\"Name\" as \"EmployeeName\", SUM(D.\"SubTotal\" + D.\"VatAmount\") as \"Total\", \"top_product\".\"TopProduct\", \"top_product\".\"Quantity\" " +
                            "from \"Employees\" as E " +
                            "join(" +
                                "select distinct on(DD.\"SalesOrder_EmployeeId\") \"SalesOrder_EmployeeId\", \"Name\" as \"TopProduct\", SUM(DI.\"Quantity\") as \"Quantity\" from \"Products\" as PP " +
                                "inner join \"DocumentItems\" as DI on  DI.\"ProductId\" = PP.\"Id\" " +
                                "inner join \"Documents\" as DD on DI.\"DocumentId\" = DD.\"Id\" " +
                                "where DD.\"Discriminator\" = 'SalesOrder' AND " +
                                filters_date_str_inner +
                                "group by \"Name\", DD.\"SalesOrder_EmployeeId\" " +
                                "order by DD.\"SalesOrder_EmployeeId\", SUM(DI.\"Quantity\") DESC" +
                          ") " +
                          "as \"top_product\" on \"top_product\".\"SalesOrder_EmployeeId\" = E.\"Id\" " +
                          "inner join \"Documents\" as D on E.\"Id\" = D.\"SalesOrder_EmployeeId\" inner join \"Documents\" as Payment on Payment.\"DocumentId\" = D.\"Id\" where (D.\"DamagedFlag\"=false or D.\"DamagedFlag\" is null) AND (D.\"StaffFlag\"=false or D.\"StaffFlag\" is null) and Payment.\"PaymentMethod\"!=3 and " +
                          filters_date_str +
                          ((EmployeeId == null) ? ("") : ("  AND E.\"Id\"='" + EmployeeId + "' ")) +
                          "group by E.\"Name\", E.\"Id\", \"top_product\".\"TopProduct\", \"top_product\".\"Quantity\" order by SUM(D.\"SubTotal\" + D.\"VatAmount\") DESC, \"top_product\".\"Quantity\" DESC, E.\"Name\" ";

            return Context.EmployeesReportModel.FromSqlRaw(str).AsNoTracking().ToList();
        }

        /// <summary>
        /// Lists delivery orders (DeliveryType 1) newest first, with the delivery employee
        /// left-joined and a completed or pending label.
        /// </summary>
        public List<DeliveryReportModel> GetDeliveryReport(DateTime StartDate, DateTime EndDate, Guid? EmployeeId, Boolean? deliveryCompleted, DateTime? PaginationValue, String SearchValue, bool salesDayFilter, bool pagination = true)
        {
            var parameters = new List<object>();
            string search_filter = "";
            if (SearchValue != "null")
            {
                search_filter = " AND LOWER(so.\"Code\") LIKE LOWER('%' || @search || '%') ";
                parameters.Add(new NpgsqlParameter("search", SearchValue ?? ""));
            }

            string filters_date_str = " so.\"Date\"<= '" + EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND so.\"Date\">=  '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";

            if (salesDayFilter)
            {
                filters_date_str = " so.\"SalesDay\"<= '" + EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND so.\"SalesDay\">=  '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";
            }

            // EmployeeId filters on "DeliveryEmployeeId" rather than on the order's salesperson.
            // deliveryCompleted is appended as C# True or False text, which PostgreSQL reads as a
            // boolean. Keyset paging uses the order "Date".
            String str = "select so.\"Id\" ,so.\"Code\",so.\"Date\", (so.\"SubTotal\"+so.\"VatAmount\") as \"Total\", so.\"DeliveryCompleted\", so.\"DeliveryEmployeeId\", so.\"DeliveryType\", E.\"Name\" as \"DeliveryEmployeeName\",(CASE WHEN so.\"DeliveryCompleted\"=true then 'Inkasuar' else 'Painkasuar' end) as \"DeliveryCompletedText\" from \"Documents\" so left join \"Employees\" E on so.\"DeliveryEmployeeId\" = E.\"Id\" where so.\"Discriminator\"='SalesOrder' AND (so.\"DamagedFlag\"=false or so.\"DamagedFlag\" is null) AND (so.\"StaffFlag\"=false or so.\"StaffFlag\" is null) AND so.\"DeliveryType\"=1 AND " + filters_date_str + ((EmployeeId.IsNullOrEmpty()) ? ("") : ("  AND so.\"DeliveryEmployeeId\"='" + EmployeeId + "'")) + ((deliveryCompleted == null) ? ("") : (" AND so.\"DeliveryCompleted\"=" + deliveryCompleted)) + search_filter + ((PaginationValue == null) ? ("") : ("  AND so.\"Date\"<'" + ((DateTime)PaginationValue).ToString("yyyy-MM-dd HH:mm:ss.ffffff") + "' ")) + " ORDER BY so.\"Date\" DESC " + ((pagination == false) ? ("") : (" LIMIT 100"));

            return Context.DeliveryReportModel.FromSqlRaw(str, parameters.ToArray()).AsNoTracking().ToList();
        }
        /// <summary>
        /// Sums delivery order totals for the same filters as the list. It inner-joins the delivery
        /// employee, so orders without one are not counted, and it does not apply the damaged and
        /// staff conditions the list uses.
        /// </summary>
        public DeliveryReportTotalsModel GetDeliveryReportTotals(DateTime StartDate, DateTime EndDate, Guid? EmployeeId, Boolean? DeliveryCompleted, String SearchValue, bool salesDayFilter)
        {
            var parameters = new List<object>();
            string search_filter = "";
            if (SearchValue != "null")
            {
                search_filter = " AND LOWER(so.\"Code\") LIKE LOWER('%' || @search || '%') ";
                parameters.Add(new NpgsqlParameter("search", SearchValue ?? ""));
            }

            string filters_date_str = " so.\"Date\"<= '" + EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND so.\"Date\">=  '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";

            if (salesDayFilter)
            {
                filters_date_str = " so.\"SalesDay\"<= '" + EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND so.\"SalesDay\">=  '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";
            }

            String str = "select SUM(so.\"SubTotal\"+so.\"VatAmount\") as \"Total\" from \"Documents\" so inner join \"Employees\" E on so.\"DeliveryEmployeeId\" = E.\"Id\" where so.\"Discriminator\"='SalesOrder' AND so.\"DeliveryType\"=1 AND " + filters_date_str + ((EmployeeId.IsNullOrEmpty()) ? ("") : ("  AND so.\"DeliveryEmployeeId\"='" + EmployeeId + "'")) + ((DeliveryCompleted == null) ? ("") : (" AND so.\"DeliveryCompleted\"=" + DeliveryCompleted)) + search_filter;

            return Context.DeliveryReportTotalsModel.FromSqlRaw(str, parameters.ToArray()).FirstOrDefaultAsync().Result;
        }

        /// <summary>
        /// Expands sold composite products (ProductType 1, not combo) into their component products
        /// and totals the components consumed. The "Total", "PricePerUnit", "CategoryType" and
        /// "Day" columns are null so the rows fit ProductSalesReportModel.
        /// </summary>
        public List<ProductSalesReportModel> GetProductCompoundItems(DateTime fromDate, DateTime toDate, Guid? productId, int? PaginationValue, bool salesDayFilter, Boolean? issuedFiscal, bool pagination = true)
        {
            string filters_date_str = " d.\"Date\"<= '" + toDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND d.\"Date\">=  '" + fromDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";

            if (salesDayFilter)
            {
                filters_date_str = " d.\"SalesDay\"<= '" + toDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND d.\"SalesDay\">=  '" + fromDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";
            }

            // Quantity = component quantity per parent × quantity sold, summed: a parent needing
            // 0.2 of a component and sold 15 times adds 3. DISTINCT plus grouping by component id,
            // unit, inner code and voucher value yields one row per component and voucher value.
            string str = "SELECT DISTINCT pdi.\"Name\" as \"ProductName\", pdi.\"Barcode\" as \"Barcode\", pdi.\"InnerCode\" as \"InnerCode\", pdi.\"Id\" as \"ProductId\", SUM(pi.\"Quantity\"*di.\"Quantity\") as \"Quantity\",null as \"Total\", null as \"PricePerUnit\", null as \"CategoryType\", pu.\"Name\" as \"Unit\", di.\"VoucherValue\", null as \"Day\" from \"DocumentItems\" as di inner join \"Documents\" as d on d.\"Id\"=di.\"DocumentId\" inner join \"Products\" as p on p.\"Id\" = di.\"ProductId\" left join \"ProductItems\" as pi on pi.\"ParentProductId\" = p.\"Id\" inner join \"Products\" as pdi on pdi.\"Id\" = pi.\"ProductId\" left join \"ProductUnits\" as pu on pu.\"Id\"=pdi.\"UnitId\" where p.\"ProductType\" = 1 and p.\"IsCombo\" = false AND (d.\"DamagedFlag\"=false or d.\"DamagedFlag\" is null) AND (d.\"StaffFlag\"=false or d.\"StaffFlag\" is null) and " +
                            filters_date_str +
                            ((productId == null) ? (" ") : (" and pdi.\"Id\"='" + productId + "' ")) +
                            ((issuedFiscal != null && issuedFiscal == true) ? (" AND d.\"IssuedFiscal\" ") : (" "))
                            + "group by pdi.\"Id\", pu.\"Name\", pdi.\"InnerCode\", di.\"VoucherValue\" order by \"Quantity\" desc " +
                            ((PaginationValue == null) ? ("") : ("  OFFSET " + PaginationValue)) + ((pagination == false) ? ("") : (" LIMIT 100"));

            return Context.ProductSalesReportModel.FromSqlRaw(str).AsNoTracking().ToList();
        }
        /// <summary>
        /// One total of order amounts for the client-card view. showAll uses a left join so orders
        /// without a client count too; otherwise only orders linked to a client count.
        /// </summary>
        public ClientCardTotalReport GetClientCardReportTotals(Guid? ClientId, DateTime StartDate, DateTime EndDate, bool showAll, DateTime? PaginationValue, String SearchValue, bool salesDayFilter)
        {
            var parameters = new List<object>();
            string search_filter = "";
            if (SearchValue != "null")
            {
                search_filter = " AND (LOWER(C.\"Code\") LIKE LOWER('%' || @search || '%') or LOWER(C.\"Name\") LIKE LOWER('%' || @search || '%') or LOWER(C.\"CardNumber\") LIKE LOWER('%' || @search || '%')) ";
                parameters.Add(new NpgsqlParameter("search", SearchValue ?? ""));
            }

            string filters_date_str = " so.\"Date\"<= '" + EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND so.\"Date\">=  '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";

            if (salesDayFilter)
            {
                filters_date_str = " so.\"SalesDay\"<= '" + EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND so.\"SalesDay\">=  '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";
            }

            string str = "select SUM(so.\"SubTotal\"+so.\"VatAmount\") as \"Total\" from \"Documents\" so " +
                (showAll == true ? "left join \"Clients\" C on C.\"Id\"=so.\"ClientId\" " : "inner join \"Clients\" C on C.\"Id\"=so.\"ClientId\" ") +
                "where so.\"Discriminator\"='SalesOrder' AND (so.\"DamagedFlag\"=false or so.\"DamagedFlag\" is null) AND (so.\"StaffFlag\"=false or so.\"StaffFlag\" is null) AND " + filters_date_str + ((ClientId.IsNullOrEmpty()) ? ("") : ("  AND so.\"ClientId\"='" + ClientId + "' ")) + search_filter + ((PaginationValue == null) ? ("") : ("  AND so.\"LastUpdated\"<'" + ((DateTime)PaginationValue).ToString("yyyy-MM-dd HH:mm:ss.ffffff") + "' "));

            return Context.ClientCardTotalReport.FromSqlRaw(str, parameters.ToArray()).AsNoTracking().FirstOrDefault();
        }
        /// <summary>
        /// Client-card sales either per order (showDetailed) or summed per client. Both modes share
        /// date, client, search and keyset filters, and both sort with LIMIT paging.
        /// </summary>
        public List<ClientCardReport> GetClientCardSalesReport(Guid? ClientId, DateTime StartDate, DateTime EndDate, bool showDetailed, bool showAll, DateTime? PaginationValue, String SearchValue, bool salesDayFilter, bool pagination = true)
        {
            var parameters = new List<object>();
            string search_filter = "";
            if (SearchValue != "null")
            {
                search_filter = " AND (LOWER(C.\"Code\") LIKE LOWER('%' || @search || '%') or LOWER(C.\"Name\") LIKE LOWER('%' || @search || '%') or LOWER(C.\"CardNumber\") LIKE LOWER('%' || @search || '%')) ";
                parameters.Add(new NpgsqlParameter("search", SearchValue ?? ""));
            }

            string filters_date_str = " so.\"Date\"<= '" + EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND so.\"Date\">=  '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";

            if (salesDayFilter)
            {
                filters_date_str = " so.\"SalesDay\"<= '" + EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND so.\"SalesDay\">=  '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";
            }

            string str = "";

            if (showDetailed)
            {
                // Payments are inner-joined, so an order with no payment row is skipped and one
                // with two appears twice. Method 2 shows the bank name instead of a fixed label. A
                // client name that is empty, or null because showAll admitted an order without a
                // client, falls to the ELSE label. Discount is the VoucherValue of any one item
                // line that has one.
                str = "select so.\"Id\", so.\"Code\", so.\"Date\", so.\"SubTotal\", so.\"VatAmount\", (so.\"SubTotal\"+so.\"VatAmount\") as Total, (CASE WHEN C.\"Name\"!='' THEN C.\"Name\" ELSE 'Qytetar' END) as \"ClientName\",C.\"Code\" as \"ClientCode\", C.\"CardNumber\", null as \"TotalOrders\",(select \"VoucherValue\" from \"DocumentItems\" where \"DocumentId\"=so.\"Id\" and \"VoucherValue\"is not null limit 1) as \"Discount\", CASE WHEN p.\"PaymentMethod\"=0 and so.\"IssuedFiscal\"=true THEN 'Fiskal'WHEN p.\"PaymentMethod\"=0 and so.\"IssuedFiscal\"=false THEN 'Fiskal (nuk eshte shtypur)' WHEN p.\"PaymentMethod\"=1 THEN 'Jo fiskal' WHEN p.\"PaymentMethod\"=2 THEN b.\"Name\" WHEN p.\"PaymentMethod\"=3 THEN 'Pa pagese' WHEN p.\"PaymentMethod\"=4 THEN 'Fature' WHEN p.\"PaymentMethod\"=5 THEN 'Banke' WHEN p.\"PaymentMethod\"=7 THEN 'Borxh' ELSE '' END as \"PaymentMethod\" from \"Documents\" so " +
                          "inner join \"Documents\" as p on p.\"DocumentId\"=so.\"Id\" left join \"Banks\" as b on b.\"Id\"=p.\"BankId\" " +
                         (showAll == true ? "left join \"Clients\" C on C.\"Id\"=so.\"ClientId\" " : "inner join \"Clients\" C on C.\"Id\"=so.\"ClientId\" ") +
                       "where so.\"Discriminator\"='SalesOrder' AND (so.\"DamagedFlag\"=false or so.\"DamagedFlag\" is null) AND (so.\"StaffFlag\"=false or so.\"StaffFlag\" is null) AND " + filters_date_str + ((ClientId.IsNullOrEmpty()) ? ("") : ("  AND so.\"ClientId\"='" + ClientId + "' ")) + search_filter + ((PaginationValue == null) ? ("") : ("  AND so.\"LastUpdated\"<'" + ((DateTime)PaginationValue).ToString("yyyy-MM-dd HH:mm:ss.ffffff") + "' ")) + " ORDER BY so.\"LastUpdated\" DESC " + ((pagination == false) ? ("") : (" LIMIT 100"));
            }
            else
            {
                // The summary mode always inner-joins clients, so showAll has no effect here. It
                // groups by client with COUNT of orders and null per-order columns to fit the
                // ClientCardReport shape, sorting by client code descending.
                str = "select null as \"Id\", null as \"Date\", null as \"Code\", SUM(so.\"SubTotal\") as \"SubTotal\", SUM(so.\"VatAmount\") as \"VatAmount\", SUM(so.\"SubTotal\"+so.\"VatAmount\") as \"Total\", COUNT(so.\"Id\") as \"TotalOrders\", C.\"Name\" as \"ClientName\", C.\"Code\" as \"ClientCode\", C.\"CardNumber\", null as \"Discount\", null as \"PaymentMethod\" from \"Documents\" so " +
                        "inner join \"Clients\" C on C.\"Id\"=so.\"ClientId\" where so.\"Discriminator\"='SalesOrder' AND (so.\"DamagedFlag\"=false or so.\"DamagedFlag\" is null) AND (so.\"StaffFlag\"=false or so.\"StaffFlag\" is null) AND " + filters_date_str + ((ClientId.IsNullOrEmpty()) ? ("") : ("  AND so.\"ClientId\"='" + ClientId + "' ")) + search_filter + ((PaginationValue == null) ? ("") : ("  AND so.\"LastUpdated\"<'" + ((DateTime)PaginationValue).ToString("yyyy-MM-dd HH:mm:ss.ffffff") + "' ")) + " group by so.\"ClientId\", C.\"Name\", C.\"Code\", C.\"CardNumber\"  ORDER BY C.\"Code\" DESC " + ((pagination == false) ? ("") : (" LIMIT 100"));
            }

            return Context.ClientCardReport.FromSqlRaw(str, parameters.ToArray()).AsNoTracking().ToList();
        }

        /// <summary>
        /// Lists orders marked DamagedFlag, newest LastUpdated first. Columns with no meaning here
        /// are returned as null so the rows reuse SalesOrderPaymentModelReport.
        /// </summary>
        public List<SalesOrderPaymentModelReport> GetDamagesReport(Guid EmployeeId, DateTime StartDate, DateTime EndDate, DateTime? PaginationValue, String SearchValue, bool salesDayFilter, bool pagination = true)
        {
            var parameters = new List<object>();
            string search_filter = "";
            if (SearchValue != "null")
            {
                // Search covers the order code and the name of the approving employee.
                search_filter = " AND (LOWER(so.\"Code\") LIKE LOWER('%' || @search || '%') or LOWER(EU.\"Name\") LIKE LOWER('%' || @search || '%')) ";
                parameters.Add(new NpgsqlParameter("search", SearchValue ?? ""));
            }

            string filters_date_str = " so.\"Date\"<= '" + EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND so.\"Date\">=  '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";

            if (salesDayFilter)
            {
                filters_date_str = " so.\"SalesDay\"<= '" + EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND so.\"SalesDay\">=  '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";
            }

            // The approver comes from the order's own "ApprovedBy" matched on the employee's
            // "UserId", not from a payment row, and no payments are joined.
            String str = "select so.\"Id\" ,so.\"Code\",so.\"Date\", COALESCE(so.\"LastUpdated\", so.\"Date\") as \"LastUpdated\",E.\"Name\" as \"EmployeeName\",(so.\"SubTotal\"+so.\"VatAmount\") as Total,so.\"VatAmount\" as \"Vat\",T.\"Number\" as \"TableNumber\", null as \"BankName\", null as \"Description\", EU.\"Name\" as \"ApprovedBy\", null as \"PaymentMethodText\",null as \"DeliveryMethod\" from \"Documents\" so inner join \"Employees\" E on so.\"SalesOrder_EmployeeId\" = E.\"Id\" left join \"Employees\" EU on so.\"ApprovedBy\" = EU.\"UserId\" left join \"Tables\" T on so.\"SalesOrder_TableId\" = T.\"Id\" where so.\"Discriminator\"='SalesOrder' AND so.\"DamagedFlag\"=true AND " + filters_date_str + ((EmployeeId.IsNullOrEmpty()) ? ("") : ("  AND so.\"SalesOrder_EmployeeId\"='" + EmployeeId.ToString() + "' ")) + ((PaginationValue == null) ? ("") : ("  AND so.\"LastUpdated\"<'" + ((DateTime)PaginationValue).ToString("yyyy-MM-dd HH:mm:ss.ffffff") + "' ")) + search_filter + " ORDER BY so.\"LastUpdated\" DESC " + ((pagination == false) ? ("") : (" LIMIT 100"));

            return Context.SalesOrderPaymentModelReport.FromSqlRaw(str, parameters.ToArray()).AsNoTracking().ToList();
        }
        /// <summary>
        /// Sums the totals of damaged orders for the same date, employee and search filters as the
        /// damages list, without paging.
        /// </summary>
        public SalesOrderPaymentTotalsModelReport GetDamagesReportTotals(Guid EmployeeId, DateTime StartDate, DateTime EndDate, String SearchValue, bool salesDayFilter)
        {
            var parameters = new List<object>();
            string search_filter = "";
            if (SearchValue != "null")
            {
                search_filter = " AND (LOWER(so.\"Code\") LIKE LOWER('%' || @search || '%') or LOWER(EU.\"Name\") LIKE LOWER('%' || @search || '%')) ";
                parameters.Add(new NpgsqlParameter("search", SearchValue ?? ""));
            }

            string filters_date_str = " so.\"Date\"<= '" + EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND so.\"Date\">=  '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";

            if (salesDayFilter)
            {
                filters_date_str = " so.\"SalesDay\"<= '" + EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND so.\"SalesDay\">=  '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";
            }
            String str = "select SUM(so.\"SubTotal\"+so.\"VatAmount\") as \"Total\" from \"Documents\" so inner join \"Employees\" E on so.\"SalesOrder_EmployeeId\" = E.\"Id\" left join \"Employees\" EU on so.\"ApprovedBy\" = EU.\"UserId\" where so.\"Discriminator\"='SalesOrder' AND so.\"DamagedFlag\"=true AND " + filters_date_str + ((EmployeeId.IsNullOrEmpty()) ? ("") : ("  AND so.\"SalesOrder_EmployeeId\"='" + EmployeeId.ToString() + "' ")) + search_filter;

            return Context.SalesOrderPaymentTotalsModelReport.FromSqlRaw(str, parameters.ToArray()).FirstOrDefaultAsync().Result;
        }


        /// <summary>
        /// Sums item values per product category and delivery type in the range, excluding combo
        /// component lines and orders whose joined payment row has method 3.
        /// </summary>
        public List<SalesByCategoryReportModel> SalesReporByCategory(DateTime StartDate, DateTime EndDate, Guid? CategoryId, bool salesDayFilter)
        {

            string filters_date_str = " d.\"Date\"<= '" + EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND d.\"Date\">=  '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";

            if (salesDayFilter)
            {
                filters_date_str = " d.\"SalesDay\"<= '" + EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND d.\"SalesDay\">=  '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";
            }

            // Each item line adds PricePerUnit × Quantity, e.g. 4 × 2.50 = 10 to its category.
            // Grouping also by DeliveryType splits one category into up to one row per delivery
            // label.
            String str = "select C.\"Name\", sum(DI.\"PricePerUnit\"*DI.\"Quantity\") as \"Total\", CASE WHEN d.\"DeliveryType\"=0 THEN 'Ketu'" +
                         "WHEN d.\"DeliveryType\"=1 THEN 'Delivery'" +
                         "WHEN d.\"DeliveryType\"=2 THEN 'Me veti'" +
                         "ELSE '' END as \"DeliveryMethod\" from \"Documents\" as d inner join \"Documents\" as PD on PD.\"DocumentId\" = d.\"Id\" inner join \"DocumentItems\" as DI on DI.\"DocumentId\" = d.\"Id\" inner join \"Products\" as P on P.\"Id\" = DI.\"ProductId\" inner join \"ProductCategories\" as C on C.\"Id\" = P.\"CategoryId\" where " +
                         filters_date_str +
                         " AND (d.\"DamagedFlag\"=false or d.\"DamagedFlag\" is null) AND (d.\"StaffFlag\"=false or d.\"StaffFlag\" is null) and PD.\"PaymentMethod\" != 3 and DI.\"IsComboItem\"=false " +
                         ((CategoryId.IsNullOrEmpty()) ? (" ") : (" AND P.\"CategoryId\"='" + CategoryId + "'")) +
                         "group by P.\"CategoryId\", C.\"Name\", d.\"DeliveryType\" order by C.\"Name\" asc ";

            return Context.SalesByCategoryReportModel.FromSqlRaw(str).AsNoTracking().ToList();
        }

        /// <summary>
        /// The grand total for the category report: same filters without grouping. It returns a
        /// one-row list with null Name and DeliveryMethod, typed as object.
        /// </summary>
        public object SalesReporByCategoryTotal(DateTime StartDate, DateTime EndDate, Guid? CategoryId, bool salesDayFilter)
        {

            string filters_date_str = " d.\"Date\"<= '" + EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND d.\"Date\">=  '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";

            if (salesDayFilter)
            {
                filters_date_str = " d.\"SalesDay\"<= '" + EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND d.\"SalesDay\">=  '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";
            }


            String str = "select null as \"Name\", sum(DI.\"PricePerUnit\"*DI.\"Quantity\") as \"Total\", null as \"DeliveryMethod\" from \"Documents\" as d inner join \"Documents\" as PD on PD.\"DocumentId\" = d.\"Id\" inner join \"DocumentItems\" as DI on DI.\"DocumentId\" = d.\"Id\" inner join \"Products\" as P on P.\"Id\" = DI.\"ProductId\" inner join \"ProductCategories\" as C on C.\"Id\" = P.\"CategoryId\" where " +
                         filters_date_str +
                         " AND (d.\"DamagedFlag\"=false or d.\"DamagedFlag\" is null) AND (d.\"StaffFlag\"=false or d.\"StaffFlag\" is null) and PD.\"PaymentMethod\" != 3 and DI.\"IsComboItem\"=false " +
                         ((CategoryId.IsNullOrEmpty()) ? (" ") : (" AND P.\"CategoryId\"='" + CategoryId + "'"));

            return Context.SalesByCategoryReportModel.FromSqlRaw(str).AsNoTracking().ToList();
        }

        /// <summary>
        /// Lists staff orders (StaffFlag true) newest LastUpdated first. There is no search, so
        /// FromSqlRaw runs without parameters.
        /// </summary>
        public List<SalesOrderPaymentModelReport> GetStaffReport(Guid EmployeeId, DateTime StartDate, DateTime EndDate, DateTime? PaginationValue, bool salesDayFilter, bool pagination = true)
        {
            string filters_date_str = " so.\"Date\"<= '" + EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND so.\"Date\">=  '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";

            if (salesDayFilter)
            {
                filters_date_str = " so.\"SalesDay\"<= '" + EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND so.\"SalesDay\">=  '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";
            }

            String str = "select so.\"Id\" ,so.\"Code\",so.\"Date\", COALESCE(so.\"LastUpdated\", so.\"Date\") as \"LastUpdated\",E.\"Name\" as \"EmployeeName\",(so.\"SubTotal\"+so.\"VatAmount\") as Total,so.\"VatAmount\" as \"Vat\",T.\"Number\" as \"TableNumber\", null as \"BankName\", null as \"Description\", EU.\"Name\" as \"ApprovedBy\", null as \"PaymentMethodText\",null as \"DeliveryMethod\" from \"Documents\" so inner join \"Employees\" E on so.\"SalesOrder_EmployeeId\" = E.\"Id\" left join \"Employees\" EU on so.\"ApprovedBy\" = EU.\"UserId\" left join \"Tables\" T on so.\"SalesOrder_TableId\" = T.\"Id\" where so.\"Discriminator\"='SalesOrder' AND so.\"StaffFlag\"=true AND " + filters_date_str + ((EmployeeId.IsNullOrEmpty()) ? ("") : ("  AND so.\"SalesOrder_EmployeeId\"='" + EmployeeId.ToString() + "' ")) + ((PaginationValue == null) ? ("") : ("  AND so.\"LastUpdated\"<'" + ((DateTime)PaginationValue).ToString("yyyy-MM-dd HH:mm:ss.ffffff") + "' ")) + " ORDER BY so.\"LastUpdated\" DESC " + ((pagination == false) ? ("") : (" LIMIT 100"));

            return Context.SalesOrderPaymentModelReport.FromSqlRaw(str).AsNoTracking().ToList();
        }

        /// <summary>
        /// Item-level export of staff orders: one row per non-combo line with product, unit price
        /// and line total, ordered by order date.
        /// </summary>
        public List<SalesOrderPaymentModelReportDownload> GetStaffReportDownload(Guid EmployeeId, DateTime StartDate, DateTime EndDate, bool salesDayFilter)
        {
            string filters_date_str = " so.\"Date\"<= '" + EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND so.\"Date\">=  '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";

            if (salesDayFilter)
            {
                filters_date_str = " so.\"SalesDay\"<= '" + EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND so.\"SalesDay\">=  '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";
            }

            // The date fragment is appended straight after AND; it starts with a space, so the SQL
            // stays valid.
            String str = "select so.\"Id\" , so.\"Code\", so.\"Date\", COALESCE(so.\"LastUpdated\", so.\"Date\") as \"LastUpdated\", E.\"Name\" as \"EmployeeName\", \"PricePerUnit\" as \"ProductPrice\",  p.\"Name\" as \"ProductName\",\"PricePerUnit\" * \"Quantity\" as \"TotalPrice\",\"Quantity\", \"LastQuantity\",  di.\"LastUpdated\" as \"LastUpdatedItem\", \"LastUpdatedQuantity\"  from \"Documents\" so inner join \"Employees\" E on so.\"SalesOrder_EmployeeId\" = E.\"Id\" inner join \"DocumentItems\" di on so.\"Id\" = di.\"DocumentId\"  inner join  \"Products\" p on di.\"ProductId\" = p.\"Id\" where so.\"Discriminator\"='SalesOrder' AND so.\"StaffFlag\" = true AND \"IsComboItem\" = false AND" + filters_date_str + ((EmployeeId.IsNullOrEmpty()) ? ("") : ("  AND so.\"SalesOrder_EmployeeId\"='" + EmployeeId.ToString() + "' ")) + " ORDER BY so.\"Date\",\"Number\" ";

            return Context.SalesOrderPaymentModelReportDownload.FromSqlRaw(str).AsNoTracking().ToList();
        }

        /// <summary>
        /// Sums staff order totals for the date and employee filters; paging and search do not
        /// apply.
        /// </summary>
        public SalesOrderPaymentTotalsModelReport GetStaffReportTotals(Guid EmployeeId, DateTime StartDate, DateTime EndDate, bool salesDayFilter)
        {
            string filters_date_str = " so.\"Date\"<= '" + EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND so.\"Date\">=  '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";

            if (salesDayFilter)
            {
                filters_date_str = " so.\"SalesDay\"<= '" + EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND so.\"SalesDay\">=  '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";
            }

            String str = "select SUM(so.\"SubTotal\"+so.\"VatAmount\") as \"Total\" from \"Documents\" so left join \"Documents\" payments on so.\"Id\" = payments.\"DocumentId\" inner join \"Employees\" E on so.\"SalesOrder_EmployeeId\" = E.\"Id\" left join \"Tables\" T on so.\"SalesOrder_TableId\" = T.\"Id\" left join \"Banks\" B on payments.\"BankId\" = B.\"Id\" where so.\"Discriminator\"='SalesOrder' AND so.\"StaffFlag\"=true AND " + filters_date_str + ((EmployeeId.IsNullOrEmpty()) ? ("") : ("  AND so.\"SalesOrder_EmployeeId\"='" + EmployeeId.ToString() + "' "));

            return Context.SalesOrderPaymentTotalsModelReport.FromSqlRaw(str).FirstOrDefaultAsync().Result;
        }

        /// <summary>
        /// Sums quantity and value per product and maker, with the same payment, damaged, staff and
        /// combo exclusions as the category report.
        /// </summary>
        public List<SalesByMakerReportModel> SalesByMakerReport(DateTime StartDate, DateTime EndDate, Guid? MakerId, bool salesDayFilter)
        {

            string filters_date_str = " d.\"Date\"<= '" + EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND d.\"Date\">=  '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";

            if (salesDayFilter)
            {
                filters_date_str = " d.\"SalesDay\"<= '" + EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND d.\"SalesDay\">=  '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";
            }

            String str = "select P.\"Name\" as \"ProductName\", C.\"Name\", sum(DI.\"Quantity\") as \"Quantity\", sum(DI.\"PricePerUnit\"*DI.\"Quantity\") as \"Total\" from \"Documents\" as d inner join \"Documents\" as PD on PD.\"DocumentId\" = d.\"Id\" inner join \"DocumentItems\" as DI on DI.\"DocumentId\" = d.\"Id\" inner join \"Products\" as P on P.\"Id\" = DI.\"ProductId\" inner join \"Makers\" as C on C.\"Id\" = P.\"MakerId\" where " +
                         filters_date_str +
                         " AND (d.\"DamagedFlag\"=false or d.\"DamagedFlag\" is null) AND (d.\"StaffFlag\"=false or d.\"StaffFlag\" is null) and PD.\"PaymentMethod\" != 3 and DI.\"IsComboItem\"=false " +
                         ((MakerId.IsNullOrEmpty()) ? (" ") : (" AND P.\"MakerId\"='" + MakerId + "'")) +
                         "group by P.\"Name\", P.\"MakerId\", C.\"Name\" order by P.\"Name\", C.\"Name\" asc ";

            return Context.SalesByMakerReportModel.FromSqlRaw(str).AsNoTracking().ToList();
        }
        /// <summary>
        /// The grand total of the maker report as a one-row list with null product and maker names,
        /// typed as object.
        /// </summary>
        public object SalesByMakerReportTotal(DateTime StartDate, DateTime EndDate, Guid? MakerId, bool salesDayFilter)
        {

            string filters_date_str = " d.\"Date\"<= '" + EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND d.\"Date\">=  '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";

            if (salesDayFilter)
            {
                filters_date_str = " d.\"SalesDay\"<= '" + EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND d.\"SalesDay\">=  '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";
            }

            String str = "select null as \"ProductName\", null as \"Name\", sum(DI.\"Quantity\") as \"Quantity\", sum(DI.\"PricePerUnit\"*DI.\"Quantity\") as \"Total\" from \"Documents\" as d inner join \"Documents\" as PD on PD.\"DocumentId\" = d.\"Id\" inner join \"DocumentItems\" as DI on DI.\"DocumentId\" = d.\"Id\" inner join \"Products\" as P on P.\"Id\" = DI.\"ProductId\" inner join \"Makers\" as C on C.\"Id\" = P.\"MakerId\" where " +
                         filters_date_str +
                         " AND (d.\"DamagedFlag\"=false or d.\"DamagedFlag\" is null) AND (d.\"StaffFlag\"=false or d.\"StaffFlag\" is null) and PD.\"PaymentMethod\" != 3 and DI.\"IsComboItem\"=false " +
                         ((MakerId.IsNullOrEmpty()) ? (" ") : (" AND P.\"MakerId\"='" + MakerId + "'"));

            return Context.SalesByMakerReportModel.FromSqlRaw(str).AsNoTracking().ToList();
        }

        /// <summary>
        /// Per delivery client: number of delivery orders and their summed total, sorted by client
        /// name descending.
        /// </summary>
        public List<DeliveryClientReportModel> GetDeliveryClientsReport(DateTime? fromDate, DateTime? toDate, String name)
        {
            var parameters = new List<object>();
            string search_filter = "";
            if (name != "null")
            {
                search_filter = " AND LOWER(c.\"Name\") LIKE LOWER('%' || @search || '%') ";
                parameters.Add(new NpgsqlParameter("search", name ?? ""));
            }

            // The date range is added only when both bounds are given; a single bound alone is
            // ignored.
            string date = "";
            if (fromDate != null && toDate != null)
            {
                date = " and d.\"Date\">='" + fromDate.Value.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' and d.\"Date\"<='" + toDate.Value.ToString("yyyy-MM-dd HH:mm:ss.fff") + "'";
            }

            string str = "select c.\"Id\", c.\"Name\", c.\"Telephone\", c.\"Address\", COUNT(d.\"Id\") as \"OrdersTotal\", SUM((d.\"SubTotal\"+d.\"VatAmount\")) as \"Total\" from \"DeliveryClients\" c inner join \"Documents\" d on d.\"DeliveryClientId\" = c.\"Id\" where d.\"Discriminator\"='SalesOrder' AND (d.\"DamagedFlag\"=false or d.\"DamagedFlag\" is null) AND (d.\"StaffFlag\"=false or d.\"StaffFlag\" is null) AND d.\"DeliveryType\"=1 " + search_filter + date + " group by c.\"Id\", c.\"Name\", c.\"Telephone\", c.\"Address\"  ORDER BY c.\"Name\" DESC ";

            return Context.DeliveryClientReportModel.FromSqlRaw(str, parameters.ToArray()).AsNoTracking().ToList();
        }

        /// <summary>
        /// Purchase ledger: one row per confirmed vendor purchase, split into net amounts and VAT
        /// for the 0, 8 and 18 levels read from each line's VAT record.
        /// </summary>
        public List<PurchaseBookReportModel> PurchaseBookReport(DateTime? fromDate, DateTime? toDate)
        {
            string date = "";
            if (fromDate != null && toDate != null)
            {
                // Filters on the supplier's "InvoiceDate", not the document date, and only when
                // both bounds are given.
                date = " and d.\"InvoiceDate\">='" + fromDate.Value.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' and d.\"InvoiceDate\"<='" + toDate.Value.ToString("yyyy-MM-dd HH:mm:ss.fff") + "'";
            }

            // Line prices are treated as VAT-inclusive and the net is gross / (1 + rate): 118 at
            // level 18 gives 100 net and 18 VAT. Lines at any other level fall outside every
            // column.
            string str = @$"select  d.""Id"",
                           d.""InvoiceDate"" as ""Date"",
                           d.""InvoiceNumber"",
                           v.""Name"",
                           v.""FiscalNumber"",
                           v.""VatNumber"",
                           sum(Case when ""Level"" = 0 then ""PricePerUnit""*""Quantity"" else 0 end )  as TotalWithoutVat0,
                           sum(Case when ""Level"" = 8 then ""PricePerUnit""*""Quantity""- (""PricePerUnit""*""Quantity"")/(1+8.0/100.0) else 0 end) as VatAmount8,
                           sum(Case when ""Level"" = 8 then ""PricePerUnit""*""Quantity"" else 0 end )/(1+8.0/100.0)  as TotalWithoutVat8,
                           sum(Case when ""Level"" = 18 then ""PricePerUnit""*""Quantity""- (""PricePerUnit""*""Quantity"")/(1+18.0/100.0) else 0 end) as VatAmount18,
                           sum(Case when ""Level"" = 18 then ""PricePerUnit""*""Quantity"" else 0 end )/(1+18.0/100.0)  as TotalWithoutVat18
                    from ""Documents"" as d
                        inner join ""DocumentItems"" on d.""Id"" = ""DocumentItems"".""DocumentId""
                        inner join ""Vendors"" as v on v.""Id"" = d.""VendorId""
                        inner join ""Vats"" on ""DocumentItems"".""VatId"" = ""Vats"".""Id""
                    where d.""Discriminator"" = 'VendorPurchase'
                        and d.""Status"" = 1
                    {date}
                    group by d.""Id"", d.""InvoiceDate"",d.""InvoiceNumber"",v.""Name"",v.""FiscalNumber"",v.""VatNumber""
                    order by ""InvoiceDate""";

            return Context.PurchaseBookReportModel.FromSqlRaw(str).AsNoTracking().ToList();
        }

        /// <summary>
        /// Sales ledger: one row per sales day with net and VAT totals by level, for fiscally
        /// issued or invoiced orders whose Status is neither 0 nor 6.
        /// </summary>
        public List<SalesBookReportModel> SalesBookReport(DateTime? fromDate, DateTime? toDate)
        {

            string date = "";
            if (fromDate != null && toDate != null)
            {
                // Filters on "SalesDay" and only when both bounds are given.
                date = " and d.\"SalesDay\">='" + fromDate.Value.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' and d.\"SalesDay\"<='" + toDate.Value.ToString("yyyy-MM-dd HH:mm:ss.fff") + "'";
            }

            // The inner query groups by day and VAT level so "Level" can be used outside the
            // aggregates to divide; e.g. 108 gross at level 8 gives 100 net and 8 VAT. The outer
            // query then adds the level rows of each day into one row. The invoice number, name
            // and fiscal number columns are fixed text.
            string str = @$"select ""Date"",""InvoiceNumber"",""Name"",""FiscalNumber"",
                           sum(TotalWithoutVat0)as TotalWithoutVat0,
                           sum(VatAmount8) as VatAmount8,
                           sum(TotalWithoutVat8) as TotalWithoutVat8,
                           sum(VatAmount18) as VatAmount18,
                           sum(TotalWithoutVat18) as TotalWithoutVat18
                    from (select d.""SalesDay"" as ""Date"",
                           'Z-RAPORT' as ""InvoiceNumber"",
                           'BLERES QYTETAR' as ""Name"",
                            '1' as ""FiscalNumber"",
                           sum(Case when ""Level"" = 0 then ""PricePerUnit""*""Quantity"" else 0 end )  as TotalWithoutVat0,
                           sum(Case when ""Level"" = 8 then ""PricePerUnit""*""Quantity""- (""PricePerUnit""*""Quantity"")/(1+(""Level""*1.0)/100) else 0 end) as VatAmount8,
                           sum(Case when ""Level"" = 8 then ""PricePerUnit""*""Quantity"" else 0 end )/(1+(""Level""*1.0)/100)  as TotalWithoutVat8,
                           sum(Case when ""Level"" = 18 then ""PricePerUnit""*""Quantity""- (""PricePerUnit""*""Quantity"")/(1+(""Level""*1.0)/100) else 0 end) as VatAmount18,
                           sum(Case when ""Level"" = 18 then ""PricePerUnit""*""Quantity"" else 0 end )/(1+(""Level""*1.0)/100)  as TotalWithoutVat18
                           from ""Documents"" as d
                        inner join ""DocumentItems"" on d.""Id"" = ""DocumentItems"".""DocumentId""
                        inner join ""Vats"" as v on ""DocumentItems"".""VatId"" = v.""Id""
                        where d.""Discriminator"" = 'SalesOrder'
                          and d.""Status"" != 0 and d.""Status"" != 6 {date} and (d.""IssuedFiscal"" = true or d.""InvoiceClientId"" is not null)
                    group by d.""SalesDay"",""Level"" order by ""SalesDay"") as groupedTable
                    group by ""Date"",""InvoiceNumber"",""Name"",""FiscalNumber""
                    order by ""Date""";

            return Context.SalesBookReportModel.FromSqlRaw(str).AsNoTracking().ToList();
        }

        /// <summary>
        /// Stock history of one product since the latest reset of any kind: the movement rows and
        /// one summed value per action, with Total as their sum.
        /// </summary>
        public ProductTransactionsResultModel ProductTransactions(Guid ProductId, int? offset, bool pagination = true)
        {
            // Same reset lookup as the stock reports: the default DateTime value when no reset
            // exists, so the whole history is included.
            var stockResetDate = Context.StockReset.Select(g => g.Date).ToList().DefaultIfEmpty().Max();

            // Action is 'StockReset' for reset documents and the document's discriminator
            // otherwise. EmployeeName takes the first non-null of the sales, stock-change and
            // purchase employee. OFFSET is added only together with LIMIT, so it is dropped when
            // pagination is false.
            String str = String.Format("select distinct \"Products\".\"Name\" as \"Name\", D.\"Code\",\"Quantity\",case coalesce(\"IsStockReset\",false) when true then 'StockReset' else \"Discriminator\" end as \"Action\",\"Date\",case  when \"Employees\".\"Name\" is null then case when e.\"Name\" is null then ep.\"Name\" else e.\"Name\" end  else \"Employees\".\"Name\" end as \"EmployeeName\" from \"Stocks\" inner join \"Documents\" D on D.\"Id\" = \"Stocks\".\"DocumentId\"  left join \"Employees\" on D.\"SalesOrder_EmployeeId\" = \"Employees\".\"Id\"  left join \"Employees\" as e on e.\"Id\" = d.\"StockChange_EmployeeId\"  left join \"Employees\" as ep on ep.\"Id\" = d.\"VendorPurchase_EmployeeId\"  inner join  \"Products\" on \"Stocks\".\"ProductId\" = \"Products\".\"Id\"  where \"ProductId\"='{0}' and  \"Date\">='{1}'  order by \"Date\" asc " + (pagination == false ? "" : " LIMIT 100 " + (!offset.HasValue ? "" : "  OFFSET " + offset)), ProductId, stockResetDate.ToString("yyyy-MM-dd HH:mm:ss.ffffff"));

            // The grouped query ignores paging, so its sums cover every movement since the reset
            // even when the list holds only 100 rows.
            String groupedTransactionsStr = String.Format("select distinct sum(\"Quantity\") as \"Value\",case coalesce(\"IsStockReset\",false) when true then 'StockReset' else \"Discriminator\" end as \"Action\" from \"Stocks\" inner join \"Documents\" D on D.\"Id\" = \"Stocks\".\"DocumentId\"  left join \"Employees\" on D.\"SalesOrder_EmployeeId\" = \"Employees\".\"Id\"  left join \"Employees\" as e on e.\"Id\" = d.\"StockChange_EmployeeId\"  left join \"Employees\" as ep on ep.\"Id\" = d.\"VendorPurchase_EmployeeId\"  inner join  \"Products\" on \"Stocks\".\"ProductId\" = \"Products\".\"Id\"  where \"ProductId\"='{0}' and \"Date\">='{1}'  group by \"Discriminator\",\"Action\";", ProductId, stockResetDate.ToString("yyyy-MM-dd HH:mm:ss.ffffff"));

            var groupedTransactions = Context.ActionValueModel.FromSqlRaw(groupedTransactionsStr).AsNoTracking().ToList();

            // Total adds the grouped values: groups of 50 and −12 give 38. StockResetDate tells
            // the caller where counting began.
            return new ProductTransactionsResultModel { StockResetDate = stockResetDate, Transactions = Context.ProductTransactionModel.FromSqlRaw(str).AsNoTracking().ToList(), GroupedTransactions = groupedTransactions, Total = groupedTransactions.Sum(g => g.Value) };
        }
        /// <summary>
        /// Stock history of one product over a window bounded by resets rather than by the raw
        /// dates, with the same columns and grouping as ProductTransactions.
        /// </summary>
        public ProductTransactionsResultModel ProductTransactionsPeriod(Guid ProductId, DateTime fromDate, DateTime toDate, int? offset, bool pagination = true)
        {
            // The start is the latest reset at or before fromDate, or the default DateTime value
            // when none exists. Example: resets on day 1 and day 10 and a period from day 5 to day
            // 20 give a window from day 1 to day 10.
            var stockResetDateFrom = Context.StockReset.Select(g => g.Date).Where(g => g.Date <= fromDate).ToList().DefaultIfEmpty().Max();
            // The upper bound is the latest reset inside the period, or toDate when none falls in it.
            var stockResetDateTo = Context.StockReset.Select(g => g.Date).Where(g => g.Date > fromDate && g.Date <= toDate).ToList().DefaultIfEmpty(toDate).Max();

            String str = String.Format("select distinct \"Products\".\"Name\" as \"Name\", D.\"Code\",\"Quantity\",case coalesce(\"IsStockReset\",false) when true then 'StockReset' else \"Discriminator\" end as \"Action\",\"Date\",case  when \"Employees\".\"Name\" is null then case when e.\"Name\" is null then ep.\"Name\" else e.\"Name\" end  else \"Employees\".\"Name\" end as \"EmployeeName\" from \"Stocks\" inner join \"Documents\" D on D.\"Id\" = \"Stocks\".\"DocumentId\"  left join \"Employees\" on D.\"SalesOrder_EmployeeId\" = \"Employees\".\"Id\"  left join \"Employees\" as e on e.\"Id\" = d.\"StockChange_EmployeeId\"  left join \"Employees\" as ep on ep.\"Id\" = d.\"VendorPurchase_EmployeeId\"  inner join  \"Products\" on \"Stocks\".\"ProductId\" = \"Products\".\"Id\"  where \"ProductId\"='{0}' and \"Date\">='{1}' and \"Date\"<='{2}'  order by \"Date\" asc " + (pagination == false ? "" : " LIMIT 100 " + (!offset.HasValue ? "" : "  OFFSET " + offset)), ProductId, stockResetDateFrom.ToString("yyyy-MM-dd HH:mm:ss.ffffff"), stockResetDateTo.ToString("yyyy-MM-dd HH:mm:ss.ffffff"));

            String groupedTransactionsStr = String.Format("select distinct sum(\"Quantity\") as \"Value\",case coalesce(\"IsStockReset\",false) when true then 'StockReset' else \"Discriminator\" end as \"Action\" from \"Stocks\" inner join \"Documents\" D on D.\"Id\" = \"Stocks\".\"DocumentId\"  left join \"Employees\" on D.\"SalesOrder_EmployeeId\" = \"Employees\".\"Id\"  left join \"Employees\" as e on e.\"Id\" = d.\"StockChange_EmployeeId\"  left join \"Employees\" as ep on ep.\"Id\" = d.\"VendorPurchase_EmployeeId\"  inner join  \"Products\" on \"Stocks\".\"ProductId\" = \"Products\".\"Id\"  where \"ProductId\"='{0}' and \"Date\">='{1}' and \"Date\"<='{2}'  group by \"Discriminator\",\"Action\";", ProductId, stockResetDateFrom.ToString("yyyy-MM-dd HH:mm:ss.ffffff"), stockResetDateTo.ToString("yyyy-MM-dd HH:mm:ss.ffffff"));

            var groupedTransactions = Context.ActionValueModel.FromSqlRaw(groupedTransactionsStr).AsNoTracking().ToList();

            // StockResetDate here carries the window's upper bound, not its start.
            return new ProductTransactionsResultModel { StockResetDate = stockResetDateTo, Transactions = Context.ProductTransactionModel.FromSqlRaw(str).AsNoTracking().ToList(), GroupedTransactions = groupedTransactions, Total = groupedTransactions.Sum(g => g.Value) };
        }

        /// <summary>
        /// Lists orders issued to invoice clients, using "LastUpdated" both as the date range and
        /// the keyset column, newest first.
        /// </summary>
        public List<RegularInvoiceClientsReportModel> GetRegularInvoiceClientReport(DateTime StartDate, DateTime EndDate, Guid? ClientId, DateTime? paginationValue, bool pagination = true)
        {


            String str = "select so.\"Id\" as \"SalesOrderId\", so.\"RegularInvoiceNumber\", so.\"Code\", so.\"LastUpdated\" as \"Date\", C.\"Name\" as \"ClientName\", C.\"FiscalNumber\" as \"ClientFiscalNumber\",(so.\"SubTotal\"+so.\"VatAmount\") as \"Total\" from \"Documents\" so inner join \"InvoiceClients\" C on so.\"InvoiceClientId\" = C.\"Id\" where so.\"Discriminator\"='SalesOrder' AND so.\"LastUpdated\"<= '" + EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND so.\"LastUpdated\">=  '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' " + ((ClientId.IsNullOrEmpty()) ? ("") : ("  AND so.\"InvoiceClientId\"='" + ClientId + "'")) + ((paginationValue == null) ? ("") : ("  AND so.\"LastUpdated\"<'" + paginationValue.Value.ToString("yyyy-MM-dd HH:mm:ss.ffffff") + "' ")) + " ORDER BY so.\"LastUpdated\" DESC " + ((pagination == false) ? ("") : (" LIMIT 100"));
            return Context.RegularInvoiceClientsReportModel.FromSqlRaw(str).AsNoTracking().ToList();
        }
        /// <summary>
        /// Sums order totals for the same invoice-client filter and LastUpdated range as the list.
        /// </summary>
        public SalesOrderPaymentTotalsModelReport GetRegularInvoiceClientReportTotal(DateTime StartDate, DateTime EndDate, Guid? ClientId)
        {
            String str = "select SUM(so.\"SubTotal\"+so.\"VatAmount\") as \"Total\" from \"Documents\" so inner join \"InvoiceClients\" C on so.\"InvoiceClientId\" = C.\"Id\" where so.\"Discriminator\"='SalesOrder' AND so.\"LastUpdated\"<= '" + EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND so.\"LastUpdated\">=  '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' " + ((ClientId.IsNullOrEmpty()) ? ("") : ("  AND so.\"InvoiceClientId\"='" + ClientId + "'"));
            return Context.SalesOrderPaymentTotalsModelReport.FromSqlRaw(str).AsNoTracking().FirstOrDefault();
        }

        /// <summary>
        /// Per invoice client and product, the quantity, average price and total over the order
        /// "Date" range. AVG is the plain mean of line prices, so lines at 2 (qty 1) and 4 (qty 9)
        /// give 3.
        /// </summary>
        public List<RegularInvoiceProductsByClientReportModel> GetRegularInvoiceProductsByClientReport(DateTime StartDate, DateTime EndDate, Guid? ClientId, DateTime? paginationValue, bool pagination = true)
        {
            String str = "select C.\"Name\" as \"ClientName\", p.\"Name\" as \"ProductName\", SUM(di.\"Quantity\") as \"Quantity\", AVG(di.\"PricePerUnit\") as \"Price\", SUM(di.\"Quantity\"*di.\"PricePerUnit\") as \"Total\" from \"Documents\" so inner join \"DocumentItems\" as di on di.\"DocumentId\"=so.\"Id\" inner join \"Products\" as p on p.\"Id\"=di.\"ProductId\" inner join \"InvoiceClients\" C on so.\"InvoiceClientId\" = C.\"Id\" where so.\"Discriminator\"='SalesOrder' AND so.\"Date\"<= '" + EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND so.\"Date\">=  '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' " + ((ClientId.IsNullOrEmpty()) ? ("") : ("  AND so.\"InvoiceClientId\"='" + ClientId + "'")) + " GROUP BY so.\"InvoiceClientId\", di.\"ProductId\", c.\"Name\", p.\"Name\" ORDER BY p.\"Name\" ASC ";

            return Context.RegularInvoiceProductsByClientReportModel.FromSqlRaw(str).AsNoTracking().ToList();
        }

        /// <summary>
        /// VAT summary: totals per VAT rate plus a per-product list. fromDate and toDate are read
        /// with .Value, so both must be set or an InvalidOperationException is thrown.
        /// </summary>
        public VatReportResultModel VATreport(DateTime? fromDate, DateTime? toDate, Guid? vatId, DateTime? PaginationValue, bool pagination = true)
        {

            // vatId null or Guid.Empty means every rate. Lines are summed per VAT record and
            // level.
            String str = "select v.\"Level\", sum(di.\"Quantity\" * di.\"PricePerUnit\") as \"Total\" from \"DocumentItems\" as di inner join \"Documents\" as d on d.\"Id\" = di.\"DocumentId\" inner join \"Vats\" as v on v.\"Id\" = di.\"VatId\" where d.\"Date\" >= '" + fromDate.Value.ToString("yyyy-MM-dd HH:mm:ss.ffffff") + "' and d.\"Date\" <= '" + toDate.Value.ToString("yyyy-MM-dd HH:mm:ss.ffffff") + "' " + ((vatId == null || vatId == Guid.Empty) ? ("") : ("  AND di.\"VatId\"='" + vatId + "' ")) + "group by di.\"VatId\", v.\"Level\" ";

            var totals = Context.VatReportTotalsModel.FromSqlRaw(str).AsNoTracking().ToList();

            // The keyset condition restricts documents before grouping, and rows are then sorted
            // by each product's latest LastUpdated, so the caller passes the smallest LastUpdated
            // of the previous page.
            str = "select v.\"Level\", p.\"Name\" as \"ProductName\", sum(di.\"Quantity\") as \"Quantity\", sum(di.\"Quantity\" * di.\"PricePerUnit\") as \"Total\", max(d.\"LastUpdated\") as \"LastUpdated\"  from \"DocumentItems\" as di inner join \"Documents\" as d on d.\"Id\" = di.\"DocumentId\" inner join \"Vats\" as v on v.\"Id\" = di.\"VatId\" inner join \"Products\" as p on p.\"Id\" = di.\"ProductId\" where d.\"Date\" >= '" + fromDate.Value.ToString("yyyy-MM-dd HH:mm:ss.ffffff") + "' and d.\"Date\" <= '" + toDate.Value.ToString("yyyy-MM-dd HH:mm:ss.ffffff") + "' " +
                ((PaginationValue == null) ? ("") : ("  AND d.\"LastUpdated\"<'" + ((DateTime)PaginationValue).ToString("yyyy-MM-dd HH:mm:ss.ffffff") + "' ")) +
                ((vatId == null || vatId == Guid.Empty) ? ("") : ("  AND di.\"VatId\"='" + vatId + "' ")) + "group by p.\"Id\", p.\"Name\", v.\"Level\"  ORDER BY \"LastUpdated\" DESC " + ((pagination == false) ? ("") : (" LIMIT 100"));

            var products = Context.VatReportProductsListModel.FromSqlRaw(str).AsNoTracking().ToList();

            // Both lists go back together in VatReportResultModel.
            return new VatReportResultModel { Totals = totals, Products = products };
        }

        /// <summary>
        /// Lists orders that have a payment row with method 7 and a linked client, newest
        /// LastUpdated first, including the amount already paid in "DuePaymentPayed".
        /// </summary>
        public List<SalesOrderDuePaymentModel> GetDuePaymentOrders(Guid ClientId, DateTime StartDate, DateTime EndDate, DateTime? PaginationValue, String SearchValue, bool pagination = true)
        {
            var parameters = new List<object>();
            string search_filter = "";
            if (SearchValue != "null")
            {
                // Search covers the order code, client name and client phone number.
                search_filter = " AND (LOWER(so.\"Code\") LIKE LOWER('%' || @search || '%') or LOWER(c.\"Name\") LIKE LOWER('%' || @search || '%') or LOWER(c.\"PhoneNumber\") LIKE LOWER('%' || @search || '%')) ";
                parameters.Add(new NpgsqlParameter("search", SearchValue ?? ""));
            }
            string filters_date_str = " so.\"Date\"<= '" + EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND so.\"Date\">=  '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";

            String str = "select so.\"Id\" ,so.\"Code\",so.\"Date\", COALESCE(so.\"LastUpdated\", so.\"Date\") as \"LastUpdated\",E.\"Name\" as \"EmployeeName\",(so.\"SubTotal\"+so.\"VatAmount\") as Total,so.\"VatAmount\" as \"Vat\",T.\"Number\" as \"TableNumber\", c.\"Name\" as \"ClientName\", c.\"PhoneNumber\" as \"ClientPhone\", so.\"DuePaymentPayed\" from \"Documents\" so inner join \"Documents\" payments on so.\"Id\" = payments.\"DocumentId\" inner join \"Employees\" E on so.\"SalesOrder_EmployeeId\" = E.\"Id\" left join \"Tables\" T on so.\"SalesOrder_TableId\" = T.\"Id\" inner join \"Clients\" as c on c.\"Id\"=so.\"ClientId\" where so.\"Discriminator\"='SalesOrder' AND payments.\"PaymentMethod\"=7 AND (so.\"DamagedFlag\"=false or so.\"DamagedFlag\" is null) AND (so.\"StaffFlag\"=false or so.\"StaffFlag\" is null) AND " + filters_date_str + ((ClientId.IsNullOrEmpty()) ? ("") : (" AND so.\"ClientId\"='" + ClientId.ToString() + "' ")) + search_filter + ((PaginationValue == null) ? ("") : ("  AND so.\"LastUpdated\"<'" + ((DateTime)PaginationValue).ToString("yyyy-MM-dd HH:mm:ss.ffffff") + "' ")) + " ORDER BY so.\"LastUpdated\" DESC " + ((pagination == false) ? ("") : (" LIMIT 100"));

            return Context.SalesOrderDuePaymentModel.FromSqlRaw(str, parameters.ToArray()).AsNoTracking().ToList();
        }

        /// <summary>
        /// Sums order totals and the paid amounts for the same method-7 orders, date, client and
        /// search filters, without paging.
        /// </summary>
        public SalesOrderDuePaymentTotalsModel GetDuePaymentOrdersTotals(Guid? ClientId, DateTime StartDate, DateTime EndDate, DateTime? paginationValue, String SearchValue)
        {
            var parameters = new List<object>();
            string search_filter = "";
            if (SearchValue != "null")
            {
                search_filter = " AND (LOWER(d.\"Code\") LIKE LOWER('%' || @search || '%') or LOWER(c.\"Name\") LIKE LOWER('%' || @search || '%') or LOWER(c.\"PhoneNumber\") LIKE LOWER('%' || @search || '%')) ";
                parameters.Add(new NpgsqlParameter("search", SearchValue ?? ""));
            }
            string filters_date_str = " d.\"Date\"<= '" + EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND d.\"Date\">=  '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";

            String str = "select SUM(d.\"SubTotal\" + d.\"VatAmount\") as \"Total\", SUM(d.\"DuePaymentPayed\") as \"DuePaymentPayedTotal\" from \"Documents\" d inner join \"Documents\" payments on d.\"Id\" = payments.\"DocumentId\" inner join \"Clients\" as c on c.\"Id\"=d.\"ClientId\"where d.\"Discriminator\" = 'SalesOrder' AND payments.\"PaymentMethod\"=7 AND (d.\"DamagedFlag\"=false or d.\"DamagedFlag\" is null) AND (d.\"StaffFlag\"=false or d.\"StaffFlag\" is null) AND " + filters_date_str + search_filter + ((ClientId.IsNullOrEmpty()) ? ("") : (" AND d.\"ClientId\"='" + ClientId.ToString() + "' "));

            return Context.SalesOrderDuePaymentTotalsModel.FromSqlRaw(str, parameters.ToArray()).AsNoTracking().FirstOrDefault();
        }

        /// <summary>
        /// Lists returned item lines one per row: both the order and the line must carry
        /// ReturnFlag, and the order must have Status 4.
        /// </summary>
        public List<ReturnedProductsReportModel> ReturnedProductsReport(DateTime StartDate, DateTime EndDate, DateTime? PaginationValue, String SearchValue, bool pagination = true)
        {
            var parameters = new List<object>();
            string search_filter = "";
            if (SearchValue != "null")
            {
                search_filter = " AND (LOWER(so.\"Code\") LIKE LOWER('%' || @search || '%') or LOWER(e.\"Name\") LIKE LOWER('%' || @search || '%') or LOWER(p.\"Name\") LIKE LOWER('%' || @search || '%')) ";
                parameters.Add(new NpgsqlParameter("search", SearchValue ?? ""));
            }
            string filters_date_str = " so.\"Date\"<= '" + EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND so.\"Date\">=  '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";

            String str = "select p.\"Name\" as \"ProductName\", p.\"Barcode\", di.\"Quantity\", di.\"PricePerUnit\" as \"Price\", so.\"Date\", so.\"Code\" as \"OrderCode\", e.\"Name\" as \"EmployeeName\" from \"Documents\" so inner join \"DocumentItems\" as di on di.\"DocumentId\" = so.\"Id\" inner join \"Products\" as p on p.\"Id\" = di.\"ProductId\" inner join \"Employees\" as e on e.\"Id\" = so.\"SalesOrder_EmployeeId\" where so.\"ReturnFlag\"=true and di.\"ReturnFlag\"=true and so.\"Status\"=4 and " + filters_date_str + search_filter + ((PaginationValue == null) ? ("") : ("  AND so.\"LastUpdated\"<'" + ((DateTime)PaginationValue).ToString("yyyy-MM-dd HH:mm:ss.ffffff") + "' ")) + " ORDER BY so.\"LastUpdated\" DESC " + ((pagination == false) ? ("") : (" LIMIT 100"));

            return Context.ReturnedProductsReportModel.FromSqlRaw(str, parameters.ToArray()).AsNoTracking().ToList();

        }

        /// <summary>
        /// Lists reservations with their tables and the summed total of their linked documents. SQL
        /// returns one flat row per reservation and table, which is grouped in memory into one
        /// ReservationsList per reservation.
        /// </summary>
        public List<ReservationsList> ReservatiosReport(DateTime StartDate, DateTime EndDate, Guid? ClientId, Guid? TableId, int? Status, DateTime? PaginationValue, bool pagination = true)
        {
            string filters_date_str = " r.\"Date\"<= '" + EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND r.\"Date\">=  '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";

            // Grouping by reservation, client and table gives each table row the same document
            // total. LIMIT counts these flat rows, so a reservation with three tables uses three
            // of the 100.
            var str = "select  r.\"Id\", r.\"Name\", r.\"NumberPersons\", r.\"Date\", r.\"Status\", r.\"Description\", rc.\"Id\" as \"ReservationClientId\", rc.\"Priority\" as \"ReservationClientPriority\", rc.\"Name\" as \"ReservationClientName\", rc.\"Phone\" as \"ReservationClientPhone\", rc.\"Email\" as \"ReservationClientEmail\", rc.\"AdditionalInfo\" as \"ReservationClientAdditionalInfo\", t.\"Id\" as \"TableId\", t.\"Name\" as \"TableName\", t.\"Letter\" as \"TableLetter\", t.\"Number\" as \"TableNumber\", COALESCE(SUM(d.\"SubTotal\"+d.\"VatAmount\"), 0) as \"Total\" from \"Reservations\" as r inner join \"ReservationClients\" as rc on rc.\"Id\"=r.\"ReservationClientId\" left join \"ReservationTables\" as rt on rt.\"ReservationId\"=r.\"Id\" left join \"Tables\" as t on t.\"Id\"=rt.\"TableId\" left join \"Documents\" as d on d.\"ReservationId\"=r.\"Id\" where " +
                            filters_date_str +
                            ((!ClientId.IsNotNull()) ? ("") : (" and r.\"ReservationClientId\"='" + ClientId + "' ")) +
                            ((!TableId.IsNotNull()) ? ("") : (" and rt.\"TableId\"='" + TableId + "' ")) +
                            ((Status == null) ? ("") : (" and r.\"Status\"=" + Status + " ")) +
                            ((PaginationValue == null) ? ("") : ("  AND r.\"Date\"<'" + ((DateTime)PaginationValue).ToString("yyyy-MM-dd HH:mm:ss.ffffff") + "' ")) +
                            " group by r.\"Id\", rc.\"Id\", t.\"Id\"  ORDER BY r.\"Date\" DESC " +
                            ((pagination == false) ? ("") : (" LIMIT 100"));


            var result = Context.ReservationsListFlatModel.FromSqlRaw(str).AsNoTracking().ToList();

            // The group key holds every reservation field including Total, so the flat rows of one
            // reservation merge into one entry. StatusName maps 1 and 2 to fixed labels and any
            // other status to a third.
            var groupedByEmployees = result.GroupBy(m => new { m.Id, m.Name, m.NumberPersons, m.Date, m.Status, m.Description, m.ReservationClientId, m.ReservationClientName, m.ReservationClientPhone, m.ReservationClientEmail, m.ReservationClientAdditionalInfo, m.ReservationClientPriority, m.Total }).Select(gso => new ReservationsList()
            {
                Id = gso.Key.Id,
                Name = gso.Key.Name,
                NumberPersons = gso.Key.NumberPersons,
                Date = gso.Key.Date,
                Status = gso.Key.Status,
                StatusName = gso.Key.Status == 1 ? "Ka ardhur" : (gso.Key.Status == 2 ? "Nuk ka ardhur" : "Hapur"),
                Description = gso.Key.Description,
                ReservationClientId = gso.Key.ReservationClientId,
                ReservationClientName = gso.Key.ReservationClientName,
                ReservationClientPhone = gso.Key.ReservationClientPhone,
                ReservationClientEmail = gso.Key.ReservationClientEmail,
                ReservationClientAdditionalInfo = gso.Key.ReservationClientAdditionalInfo,
                ReservationClientPriority = gso.Key.ReservationClientPriority,
                Tables = gso.Select(t => new ReservationTablesList() {
                    TableId = t.TableId,
                    TableName = t.TableName,
                    TableLetter = t.TableLetter,
                    TableNumber = t.TableNumber
                }).ToList(),
                TableNames = String.Join(", ", gso.Select(obj => obj.TableLetter+obj.TableNumber+" "+obj.TableName)),
                Total = gso.Key.Total
            }).OrderBy(e => e.Date).ToList();

            return groupedByEmployees;
        }

        /// <summary>
        /// Sums the documents linked to reservations matching the same date, client, table and
        /// status filters as the reservation list.
        /// </summary>
        public TotalModel ReservationsReportTotals(DateTime StartDate, DateTime EndDate, Guid? ClientId, Guid? TableId, int? Status)
        {
            string filters_date_str = " r.\"Date\"<= '" + EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND r.\"Date\">=  '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";

            var str = "select COALESCE(SUM(d.\"SubTotal\"+d.\"VatAmount\"), 0) as \"Total\" from \"Reservations\" as r inner join \"ReservationClients\" as rc on rc.\"Id\"=r.\"ReservationClientId\" left join \"ReservationTables\" as rt on rt.\"ReservationId\"=r.\"Id\" left join \"Tables\" as t on t.\"Id\"=rt.\"TableId\" left join \"Documents\" as d on d.\"ReservationId\"=r.\"Id\" where " +
                            filters_date_str +
                            ((!ClientId.IsNotNull()) ? ("") : (" and r.\"ReservationClientId\"='" + ClientId + "' ")) +
                            ((!TableId.IsNotNull()) ? ("") : (" and rt.\"TableId\"='" + TableId + "' ")) +
                            ((Status == null) ? ("") : (" and r.\"Status\"=" + Status + " "));

            return Context.TotalModels.FromSqlRaw(str).AsNoTracking().FirstOrDefault();
        }


        /// <summary>
        /// Lists table transfers with the employees and tables before and after, the moved order's
        /// number and total, newest first.
        /// </summary>
        public List<TableTransfersReportModel> TableTransfersReport(DateTime StartDate, DateTime EndDate, DateTime? PaginationValue, string SearchValue, bool pagination = true)
        {
            var parameters = new List<object>();
            string search_filter = "";
            if (SearchValue != "null")
            {
                search_filter = " AND (LOWER(fromE.\"Name\") LIKE LOWER('%' || @search || '%') or LOWER(toE.\"Name\") LIKE LOWER('%' || @search || '%')) ";
                parameters.Add(new NpgsqlParameter("search", SearchValue ?? ""));
            }
            // This fragment carries the WHERE keyword because it is the first condition after the
            // joins; search and keyset conditions follow with AND.
            string filters_date_str = " where ts.\"Date\"<= '" + EndDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND ts.\"Date\">=  '" + StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";
            // All joins are inner, so a transfer whose order, employee or table row is missing is
            // not listed. The grouping makes one row per transfer as identified by names, order
            // number, date and reason.
            string str = "select fromE.\"Name\" as \"FromEmployee\", toE.\"Name\" as \"ToEmployee\", fromT.\"Name\" as \"FromTableName\", fromT.\"Letter\" as \"FromTableLetter\", fromT.\"Number\" as \"FromTableNumber\", toT.\"Name\" as \"ToTableName\", toT.\"Letter\" as \"ToTableLetter\", toT.\"Number\" as \"ToTableNumber\", d.\"Number\" as \"OrderNumber\", SUM(d.\"SubTotal\"+\"VatAmount\") as \"Total\", ts.\"Date\", ts.\"Reason\" " +
                "from \"TableTransfersLog\" as ts " +
                "inner join \"Documents\" as d on d.\"Id\"=ts.\"SalesOrderId\" " +
                "inner join \"Employees\" as fromE on fromE.\"Id\"=ts.\"FromEmployeeId\" " +
                "inner join \"Employees\" as toE on toE.\"Id\"=ts.\"ToEmployeeId\" " +
                "inner join \"Tables\" as fromT on fromT.\"Id\"=ts.\"FromTableId\" " +
                "inner join \"Tables\" as toT on toT.\"Id\"=ts.\"ToTableId\" " +
                filters_date_str + search_filter + ((PaginationValue == null) ? ("") : ("  AND ts.\"Date\"<'" + ((DateTime)PaginationValue).ToString("yyyy-MM-dd HH:mm:ss.ffffff") + "' ")) +
                "group by fromE.\"Name\", fromT.\"Name\", toE.\"Name\", toT.\"Name\", fromT.\"Letter\", fromT.\"Number\", toT.\"Letter\", toT.\"Number\", d.\"Number\", ts.\"Date\", ts.\"Reason\"  ORDER BY ts.\"Date\" DESC " +
                ((pagination == false) ? ("") : (" LIMIT 100"));

            return Context.TableTransfersReportModels.FromSqlRaw(str, parameters.ToArray()).AsNoTracking().ToList();
        }
    }

}
