/*
 * Declares the data calls behind mobile reporting: stock, sales, category, order, employee and
 * product reports over date ranges, plus lookups for configuration, categories, table plans,
 * tables, orders and users. Many return object, so callers must cast or serialize them.
 * StockReportMobile returns an IQueryable, and SalesReportFlatMobile is the only asynchronous
 * call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Entities.Reports;

namespace Dralaza.Pos.Services.Contracts.Reports
{
    public interface ISalesReportMobileService
    {
        IQueryable<StockReportMobile> StockReportMobile(DateTime toDate);

        object StockGraphProduct(DateTime StartDate, DateTime EndDate, Guid ProductId);
        SalesCategoryModelMobile SalesReporByCategorytMobile(DateTime StartDate, DateTime EndDate, Guid CategoryId,bool BySalesDay);
        /// <summary>
        /// Offset and Limit page the order list; orderType is a nullable int, and BySalesDay
        /// appears on most of the date-range calls.
        /// </summary>
        SalesOrderMobileMeta OrderReportMobile(DateTime StartDate, DateTime EndDate, int Offset, int Limit, int? orderType, bool BySalesDay);

        SalesCategoryModelMobile OrdersCountReport(DateTime StartDate, DateTime EndDate, int Filter,bool BySalesDay);

        object GetConfig();

        object ProductCategories();

        object GetTablePlans();

        List<TableFetchMobile> GetTables(Guid TablePlanId);

        object GetTable(Guid TableId);

        object GetTableOrders(Guid? TableId, int filter, Guid? EmployeeId);

        object GetTableOrder(Guid OrderId);

        Task<object> SalesReportFlatMobile(DateTime StartDate, DateTime EndDate, bool BySalesDay);

        object EmployeeReportMobile(DateTime StartDate, DateTime EndDate, Guid EmployeeId, bool BySalesDay);

        object ProductSalesReport(DateTime StartDate, DateTime EndDate, Guid ProductId, Guid? EmployeeId, bool BySalesDay);

        object SalesReporByCategorytMobileWithCategories(DateTime StartDate, DateTime EndDate, Guid CategoryId, bool BySalesDay);

        object GetProductWithCategories();

        object GetEmployeesWithRoles();

        /// <summary>
        /// StartDate and EndDate are nullable here, unlike the other date-range calls.
        /// </summary>
        object GetOrdersByNumber(string OrderNumber, int limit, int offset, DateTime? StartDate, DateTime? EndDate, bool BySalesDay);

        object getInstalledPathPSQL();

        /// <summary>
        /// Returns a Tuple pairing the user's UserRole with its list of RoleClaim entries.
        /// </summary>
        Tuple<UserRole, List<RoleClaim>> getUserRoleAndClaims(User user);

        object UpdatePosValue(string Value);
    }
}
