/*
 * Declares the operations on the items of a sales order. These cover loading an order's items and
 * combo children, saving new and changed items in one call, device and employee checks, print
 * exclusions, payment history, and item-level sales data for reports.
 */
using Dralaza.Pos.Data.Repositories;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Entities.Reports;
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
    public interface ISalesOrderItemRepository : IGenericRepository<SalesOrderItem>
    {
        bool UpdateLastQuantity(Guid SalesOrderId);
        List<ProductSalesReportItem> ProductHourlySales(bool showAll, DateTime fromDate, DateTime toDate, Guid? productId);
        List<ProductSalesReportItem> ProductSales(bool showAll, DateTime fromDate, DateTime toDate, Guid? productId, Guid? employeeId);
        /// <summary>
        /// Takes an employee id and a currentEmployeeId, an admin flag, a device id and a
        /// caller-supplied list of items. deleteOrderItems has no default.
        /// </summary>
        SalesOrderAllModel GetOrderItems(List<Guid?> productIds, Guid salesOrderId, bool deleteOrderItems, Guid employeeId, bool isAdmin, string deviceId, List<SalesOrderItem> salesOrderItemsAll, Guid currentEmployeeId);
        /// <summary>
        /// Takes separate insert and update lists together with the parent SalesOrder and returns
        /// fetch models.
        /// </summary>
        List<SalesOrderItemFetchModel> SaveOrUpdateAll(List<SalesOrderItem> insertItems, List<SalesOrderItem> updateItems, bool updateJustSalesOrder, SalesOrder salesOrder, bool stafFlag);
        /// <summary>
        /// Returns a nullable employee id paired with a string for one order.
        /// </summary>
        Tuple<Guid?, string> GetEmployeeIdByOrder(Guid salesOrderId);
        List<SalesOrderItemFetchModel> GetOrderItemsRaw(Guid documentId);

        List<ComboParentItemsFetchModel> GetOrderComboItemsRaw(Guid parentId);
        /// <summary>
        /// Checks one item against the caller's admin flag and device id.
        /// </summary>
        bool RequestedFromSameDevice(Guid SalesOrderItemId, bool isAdmin, string deviceId);
        bool DeleteItem(Guid id, Guid currentEmployeeId);
        List<DoNotPrintProductIdsModel> GetDoNotPrintItems(Guid documentId);
        object AddPaymentHistory(PaymentHistory model);
        object GetOrderPaymentHistoryById(Guid documentId);
    }
}
