/*
 * Declares the queries used by the mobile client. These cover stock, category, order and employee
 * reports, configuration, table plans, tables and their orders, and product, employee and role
 * lookups. Only SalesReportFlatMobile is asynchronous. Many members return object, so callers
 * depend on the runtime shape of the result. Every date-range report takes a BySalesDay flag
 * except StockGraphProduct.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Entities.Reports;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
    public interface ISalesReportMobileRepository : IGenericRepository<SalesOrder>
    {
        IQueryable<StockReportMobile> StockReportMobile(DateTime toDate);
        SalesCategoryModelMobile SalesReporByCategorytMobile(System.DateTime StartDate, System.DateTime EndDate, Guid CategoryId, bool BySalesDay);
        /// <summary>
        /// Paged by explicit offset and limit. orderType is optional.
        /// </summary>
        SalesOrderMobileMeta OrderReportMobile(System.DateTime StartDate, System.DateTime EndDate, int Offset, int Limit, int? orderType, bool BySalesDay);
        SalesCategoryModelMobile OrdersCountReport(System.DateTime StartDate, System.DateTime EndDate, int Filter,bool BySalesDay);

        object GetConfig();
        object ProductCategories();
        object GetTablePlans();
        List<TableFetchMobile> GetTables(Guid TablePlanId);
        object GetTable(Guid TableId);
        /// <summary>
        /// TableId and EmployeeId are nullable.
        /// </summary>
        object GetTableOrders(Guid? TableId, int filter, Guid? EmployeeId);
        object GetTableOrder(Guid OrderId);
        Task<object> SalesReportFlatMobile(System.DateTime StartDate, System.DateTime EndDate, bool BySalesDay);
        object EmployeeReportMobile(System.DateTime StartDate, System.DateTime EndDate, Guid EmployeeId, bool BySalesDay);
        object ProductSalesReport(System.DateTime StartDate, System.DateTime EndDate, Guid ProductId, Guid? EmployeeId,bool BySalesDay);
        object SalesReporByCategorytMobileWithCategories(DateTime StartDate, DateTime EndDate, Guid CategoryId, bool BySalesDay);

        object StockGraphProduct(DateTime StartDate, DateTime EndDate, Guid ProductId);
        object GetProductWithCategories();
        object GetEmployeesWithRoles();
        /// <summary>
        /// The date bounds are nullable and the order number is matched as a string.
        /// </summary>
        object GetOrdersByNumber(string OrderNumber, int limit, int offset, DateTime? StartDate, DateTime? EndDate, bool BySalesDay);
        object getInstalledPathPSQL();
        /// <summary>
        /// Returns the user's role paired with its claim list in a Tuple.
        /// </summary>
        Tuple<UserRole, List<RoleClaim>> getUserRoleAndClaims(User user);
        object UpdatePosValue(string Value);
    }
}
