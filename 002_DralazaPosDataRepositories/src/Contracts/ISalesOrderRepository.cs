/*
 * Declares the sales order operations behind table service. These include fetching, creating,
 * splitting, closing and deleting orders, sales day assignment, fiscal and regular invoice
 * numbering, damages, due payments, and order sync for an organizational unit and tenant. The same
 * int filter runs through GetOrders, GetOrdersRaw, GetOrdersGroupedOrCreateOne,
 * DeleteOrderWithZeroItems and Close. Several queries also take an admin flag and a device id.
 */
using Dralaza.Pos.Data.MessageBroker.Models;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Entities.Reports;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
    public interface ISalesOrderRepository : IGenericRepository<SalesOrder>
    {
        IQueryable<SalesOrder> GetOrders(Guid? tableId, Guid? employeeId, int filter);
        /// <summary>
        /// Takes both the old and the new order. printAfterOrder defaults to false.
        /// </summary>
        IQueryable<SalesOrder> SplitOrders(SalesOrder salesOrderOld, SalesOrder salesOrderNew, bool isAdmin, bool printAfterOrder = false);
        List<SalesOrderFetchFlatModel> GetOrdersRaw(Guid? tableId, Guid? employeeId, int filter, bool isAdmin, string deviceId);
        /// <summary>
        /// Takes the GetOrdersRaw arguments plus a nullable ClId and returns grouped fetch models
        /// rather than flat ones.
        /// </summary>
        List<SalesOrderFetchModel> GetOrdersGroupedOrCreateOne(Guid? tableId, Guid? employeeId, int filter, bool IsAdmin, string deviceId, Guid? ClId);
        List<SalesOrderFetchModelLiveTicker> GetLiveTicker(Guid? tableId, DateTime? date, DateTime? PaginationValue, string SearchValue, bool searchClient, bool salesDayFilter, bool staffFilter, Guid? employeeId, bool deliveryFilter, bool mobileRequest);
        SalesOrderFetchModel GetOrder(Guid SalesOrderId);
        bool DeleteOrderWithZeroItems(Guid? tableId, Guid? employeeId, int filter, bool isAdmin = false);
        SalesOrderFetchModel CreateOrder(SalesOrder salesOrder);
        /// <summary>
        /// Takes the order's fetch model, a payment, an invoice client, the filter and a
        /// FromClockOut flag.
        /// </summary>
        CloseOrderModel Close(SalesOrderFetchModel salesOrderObj, Payment paymentObj, InvoiceClient invoiceClient, int filter, bool FromClockOut);
        bool FinishOrdersAndFreeTable(Guid tableId);
        int RegularInvoiceNumber();
        StaffOrderLimitModel GetStaffOrders(Guid employeeId, Guid? documentId);
        List<SalesOrderFetchModel> GetDamagedOrders(Guid employeeId);
        /// <summary>
        /// The sales day is required and the From and To bounds are nullable.
        /// </summary>
        object UpdateSalesDay(DateTime salesDay, DateTime? From, DateTime? To);
        object GetOrdersWithoutSalesDay();
        /// <summary>
        /// Paged by limit and offset. fiscal defaults to false.
        /// </summary>
        List<SalesDayReportModel> GetOrdersSalesDay(int limit, int offset, bool fiscal = false);
        object RefuseDamage(Guid DocumentId);
        bool UpdateToBankFiscalOrder(Guid DocumentId, Guid BankId);
        bool UpdateIssuedFiscal(SalesOrder salesOrder);
        object SalesByIngredientsReport(List<string> ingredients, bool issuedFiscal, DateTime from, DateTime to);
        List<NameValueModel> AggregateSalesByProductType(Guid employeeId, Guid clId, DateTime from, DateTime to);
        EmplooyeExpensesModel GetEmployeeInfoClockin(Guid ClockInId);


        int RegularInvoiceGenerateOrGetNumber(Guid documentId);
        bool updateRegularInvoiceNumber(Guid documentId);
        void CheckStatusClockIn(Guid? clId);


        /// <summary>
        /// Requires a date range, an organizational unit id and a tenant id.
        /// </summary>
        IEnumerable<OrderSyncModel> GetOrderSync(DateTime From, DateTime To, Guid OrganizationalUnitId, Guid TenantId);
        List<SalesOrdersRelationModel> SalesOrdersRelationList(DateTime? date, string SearchValue);
        List<SalesOrdersRelationItemsModel> SalesOrdersRelationItemsList(Guid SalesOrderRelationsId);
        bool UpdateSalesOrderDuePayment(Guid id, double payment);
        /// <summary>
        /// Returns a nullable bool, so callers can get three outcomes.
        /// </summary>
        bool? DeleteOrder(Guid documentId, Guid deletedByEmployeeId, Guid? tableId);
        void UpdateIssuedFiscalCopy(Guid documentId);
        void UpdateIssuedTotalOrdersInvoice(List<Guid> documentIds);
    }
}
