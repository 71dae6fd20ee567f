/*
 * Declares the synchronous members of the sales order service contract: searching and fetching
 * orders, creating, updating, closing, deleting and printing them, fiscal operations, sales-day
 * handling, invoice numbering, payment transaction checks and period reports. Members take plain
 * ids, entities and models, and return entities, fetch models or loosely typed object results. The
 * #nullable enable directive is what lets the deviceId parameter be declared as string? and so
 * accept null.
 */
using System;
using System.Collections.Generic;
using Dralaza.Pos.Entities;

#nullable enable

namespace Dralaza.Pos.Services.Contracts
{
    public interface ISalesOrderService
    {
        IEnumerable<SalesOrder> Search(Guid tableId, Guid employeeId, int status = 0);
        IEnumerable<SalesOrder> SearchPOS(Guid tableId, Guid employeeId, bool IsAdmin, int filter = 0);

        string GetCurrentDeviceIdByClId(Guid ClId);

        SalesOrder Details(Guid id);

        SalesOrder Create(SalesOrder salesOrder);

        /// <summary>
        /// Close takes the fetched order, its payment and invoice client together with the filter
        /// and clock-out flag, and returns a CloseOrderModel rather than the updated SalesOrder
        /// entity.
        /// </summary>
        CloseOrderModel Close(SalesOrderFetchModel salesOrderObj, Payment paymentObj, InvoiceClient invoiceClient,
            int filter, bool FromClockOut);

        SalesOrder Update(Guid id, SalesOrder salesOrder, bool updateDeviceId = false);

        void Delete(Guid id);

        void Fiscal(Guid id);

        /// <summary>
        /// Print defaults to no total, DineIn delivery and a non-staff print, so callers pass only
        /// the values that differ.
        /// </summary>
        bool Print(Guid id, bool printTotal = false, DeliveryType deliverytype = DeliveryType.DineIn,
            bool isStaff = false);

        Guid PrintInvoice(Guid salesOrderId, InvoiceClient invoiceClient, List<Guid> multipleOrdersIds,
            bool multipleOrders = false);

        IEnumerable<SalesOrder> SearchByDate(Guid tableId, DateTime date);

        IEnumerable<SalesOrder> SearchLiveTicker();

        IEnumerable<SalesOrder> SplitOrders(IEnumerable<SalesOrder> salesOrders, bool isAdmin,
            bool printAfterOrder = false);

        /// <summary>
        /// Every id and the deviceId may be null here, so an implementation has to cope with a
        /// missing table, employee, device or ClId.
        /// </summary>
        List<SalesOrderFetchModel> GetOrdersGroupedOrCreateOne(Guid? tableId, Guid? employeeId, int filter,
            bool IsAdmin, string? deviceId, Guid? ClId);

        List<SalesOrderFetchModelLiveTicker> GetLiveTicker(Guid? tableId, DateTime? date, DateTime? PaginationValue,
            string SearchValue, bool searchClient, bool salesDayFilter, bool staffFilter, Guid? employeeId,
            bool deliveryFilter,bool mobileRequest);

        SalesOrderFetchModel GetOrder(Guid salesOrderId);

        bool DeleteOrderWithZeroItems(Guid? tableId, Guid? employeeId, int filter, bool isAdmin = false);

        SalesOrderFetchModel CreateOrder(SalesOrder salesOrder);

        bool FinishOrdersAndFreeTable(Guid tableId);

        bool PrintTotal(List<Guid> salesOrderIds);

        List<SalesOrderFetchModel> GetDamagedOrders(Guid employeeId);

        StaffOrderLimitModel GetStaffOrders(Guid employeeId);

        object UpdateSalesDay(DateTime salesDay,DateTime? From,DateTime? To);

        object GetOrdersWithoutSalesDay();

        List<SalesDayReportModel> GetOrdersSalesDay(int limit, int offset, bool fiscal = false);

        object RefuseDamage(Guid DocumentId);

        bool UpdateToBankFiscalOrder(Guid DocumentId, Guid BankId);

        object SalesByIngredientsReport(List<string> ingredients, bool issuedFiscal, DateTime from, DateTime to);

        int RegularInvoiceNumber();

        EmplooyeExpensesModel GetEmployeeInfoClockin(Guid ClockInId);

        IEnumerable<object> VerifyPaymentTransactions(List<VerifyTransactionPaymentModel> transactionList);

        object deleteTransaction(string Id);

        int RegularInvoiceGenerateOrGetNumber(Guid Id);

        List<SalesOrdersRelationModel> SalesOrdersRelationList(DateTime? date, string SearchValue);

        List<SalesOrdersRelationItemsModel> SalesOrdersRelationItemsList(Guid SalesOrderRelationsId);

        bool UpdateSalesOrderDuePayment(Guid id,double payment);

        /// <summary>
        /// DeleteOrder returns bool?, so callers have three outcomes to handle: true, false and
        /// null.
        /// </summary>
        bool? DeleteOrder(Guid documentId, Guid deletedByEmployeeId, Guid? tableId, bool printCoupon);
        void FiscalCopy(Guid id);

        /// <summary>
        /// TransactionItems defaults to GroupBy.DAY, Comparison.None and byProducts true, and all
        /// four period bounds are nullable.
        /// </summary>
        object TransactionItems(
            CompareModel products,
            DateTime? from,
            DateTime? to,
            DateTime? lastFrom,
            DateTime? lastTo,
            GroupBy groupBy = GroupBy.DAY,
            Comparison comparison = Comparison.None,
            bool byProducts = true);

        /// <summary>
        /// TransactionsTotal takes the same four nullable bounds and the same grouping and
        /// comparison defaults as TransactionItems, but no product selection.
        /// </summary>
        object TransactionsTotal(
            DateTime? from,
            DateTime? to,
            DateTime? lastFrom,
            DateTime? lastTo,
            GroupBy groupBy = GroupBy.DAY,
            Comparison comparison = Comparison.None);
    }
}
