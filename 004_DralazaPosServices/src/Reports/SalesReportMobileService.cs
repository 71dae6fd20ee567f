/*
 * Serves mobile reports, tables, orders, configuration and user roles by passing each call to the
 * one ISalesReportMobileRepository held in a field. No method validates, transforms or caches
 * anything. Every parameter is passed through in the same order, and the repository's result is
 * returned as it is. How empty ids, reversed dates or null filters behave is therefore decided
 * only by the repository. Many results are typed dynamic, so their shape is set by the repository
 * and callers bind members at run time.
 */
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Entities.Reports;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using Dralaza.Pos.Services.Contracts.Reports;

namespace Dralaza.Pos.Services.Reports
{
    public class SalesReportMobileService : ISalesReportMobileService
    {
        /// <summary>
        /// This is the only dependency. Every public method reads it, and being readonly it cannot
        /// be reassigned after construction.
        /// </summary>
        private readonly ISalesReportMobileRepository _repository;

        public SalesReportMobileService(ISalesReportMobileRepository repository)
        {
            _repository = repository;
        }

        public SalesCategoryModelMobile SalesReporByCategorytMobile(DateTime StartDate, DateTime EndDate, Guid CategoryId, bool BySalesDay)
        {
            return _repository.SalesReporByCategorytMobile(StartDate, EndDate, CategoryId, BySalesDay);
        }
        /// <summary>
        /// Returns the repository's IQueryable without enumerating it. The query runs only when the
        /// caller enumerates it, and further operators from the caller can be composed onto it
        /// first.
        /// </summary>
        public IQueryable<StockReportMobile> StockReportMobile(DateTime toDate)
        {
            return _repository.StockReportMobile(toDate);
        }

        public dynamic StockGraphProduct(DateTime StartDate, DateTime EndDate, Guid ProductId)
        {
            return _repository.StockGraphProduct(StartDate, EndDate, ProductId);
        }

        /// <summary>
        /// Here Offset comes before Limit, while GetOrdersByNumber takes limit before offset. Each
        /// method forwards values in its own order, so callers must follow the signature they use.
        /// </summary>
        public SalesOrderMobileMeta OrderReportMobile(DateTime StartDate, DateTime EndDate, int Offset, int Limit, int? orderType, bool BySalesDay)
        {
            return _repository.OrderReportMobile(StartDate, EndDate, Offset, Limit, orderType, BySalesDay);
        }

        public SalesCategoryModelMobile OrdersCountReport(DateTime StartDate, DateTime EndDate, int Filter, bool BySalesDay)
        {
            return _repository.OrdersCountReport(StartDate, EndDate, Filter, BySalesDay);
        }

        public dynamic GetConfig()
        {
            return _repository.GetConfig();
        }

        public dynamic ProductCategories() 
        {
            return _repository.ProductCategories();
        }

        public dynamic GetTablePlans()
        {
            return _repository.GetTablePlans();
        }
        public List<TableFetchMobile> GetTables(Guid TablePlanId)
        {
            return _repository.GetTables(TablePlanId);
        }

        public dynamic GetTable(Guid TableId)
        {
            return _repository.GetTable(TableId);
        }

        /// <summary>
        /// TableId and EmployeeId may be null and are forwarded unchanged. The int filter is
        /// interpreted only by the repository.
        /// </summary>
        public dynamic GetTableOrders(Guid? TableId, int filter, Guid? EmployeeId)
        {
            return _repository.GetTableOrders(TableId, filter, EmployeeId);
        }

        public dynamic GetTableOrder(Guid OrderId)
        {
            return _repository.GetTableOrder(OrderId);
        }

        /// <summary>
        /// Awaits the repository's task and returns its result. An exception from the repository
        /// surfaces when the caller awaits this method.
        /// </summary>
        public async Task<dynamic> SalesReportFlatMobile(DateTime StartDate, DateTime EndDate, bool BySalesDay)
        {
            return await _repository.SalesReportFlatMobile(StartDate, EndDate, BySalesDay);
        }
        public dynamic EmployeeReportMobile(DateTime StartDate, DateTime EndDate, Guid EmployeeId, bool BySalesDay)
        {
            return _repository.EmployeeReportMobile(StartDate, EndDate, EmployeeId, BySalesDay);
        }
 
        public dynamic ProductSalesReport(DateTime StartDate, DateTime EndDate, Guid ProductId, Guid? EmployeeId, bool BySalesDay)
        {
            return _repository.ProductSalesReport(StartDate, EndDate, ProductId, EmployeeId, BySalesDay);
        }

        public dynamic SalesReporByCategorytMobileWithCategories(DateTime StartDate, DateTime EndDate, Guid CategoryId, bool BySalesDay)
        {
            return _repository.SalesReporByCategorytMobileWithCategories(StartDate, EndDate, CategoryId, BySalesDay);
        }

        public dynamic GetProductWithCategories()
        {
            return _repository.GetProductWithCategories();
        }

        public dynamic GetEmployeesWithRoles()
        {
            return _repository.GetEmployeesWithRoles();
        }

        /// <summary>
        /// StartDate and EndDate are nullable here, unlike the other date-range methods, and null
        /// values reach the repository as they are.
        /// </summary>
        public dynamic GetOrdersByNumber(string OrderNumber, int limit, int offset, DateTime? StartDate, DateTime? EndDate, bool BySalesDay)
        {
            return _repository.GetOrdersByNumber(OrderNumber,limit, offset, StartDate, EndDate,BySalesDay);
        }

        public dynamic getInstalledPathPSQL()
        {
            return _repository.getInstalledPathPSQL();
        }

        /// <summary>
        /// The role and claims pair is built by the repository, and the given user is passed
        /// through unchanged.
        /// </summary>
        public Tuple<UserRole, List<RoleClaim>> getUserRoleAndClaims(User user)
        {
            return _repository.getUserRoleAndClaims(user);
        }

        /// <summary>
        /// The Value string is forwarded unchanged, and whatever the repository returns for the
        /// update is handed back as dynamic.
        /// </summary>
        public dynamic UpdatePosValue(string Value)
        {
            return _repository.UpdatePosValue(Value);
        }
    }
    }
