/*
 * Declares the synchronous contract for sales order items: lookups by order or item Guid, single
 * and bulk creation, update, deletion, combo item handling, raw fetch models and payment history.
 * The bulk create and delete calls take the acting employee, an admin flag and a device identifier
 * along with the data, so callers must pass those through.
 */
using System;
using System.Collections.Generic;
using Dralaza.Pos.Entities;

#nullable enable

namespace Dralaza.Pos.Services.Contracts
{
    public interface ISalesOrderItemService
    {
        IEnumerable<SalesOrderItem> Search(Guid salesOrderId);

        SalesOrderItem Details(Guid id);

        SalesOrderItem Create(SalesOrderItem salesOrderItem, Guid employeeId,bool isAdmin);

        /// <summary>
        /// Takes the target document Guid, two employee Guids and a nullable ClId; staffFlag
        /// defaults to false when omitted.
        /// </summary>
        List<SalesOrderItemFetchModel> CreateBulk(Guid documentId, Guid employeeId,
            List<SalesOrderItem> salesOrderItemsAll, bool IsAdmin, string deviceId, Guid currentEmployeeId,
            Guid? ClId, bool staffFlag = false);

        SalesOrderItem Update(Guid id, SalesOrderItem salesOrderItem);

        bool Delete(Guid id, bool isAdmin, string deviceId, Guid currentEmplooyeeId);

        bool UpdateLastQuantity(Guid SalesOrderId);

        IEnumerable<SalesOrderItem> SearchAll(Guid salesOrderId);

        IEnumerable<SalesOrderItem> SearchComboItems(Guid salesOrderId);

        IEnumerable<SalesOrderItem> ComboItemsCreateBulk(Guid documentId, List<SalesOrderItem> salesOrderItems);

        List<SalesOrderItemFetchModel> GetOrderItemsRaw(Guid salesOrderId);

        List<ComboParentItemsFetchModel> GetComboParentItemsRaw(Guid parentId);

        IEnumerable<SalesOrderItem> SearchAllMultipleOrders(List<Guid> salesOrderIds);

        List<DoNotPrintProductIdsModel> GetDoNotPrintItems(Guid documentId);

        /// <summary>
        /// Both payment history calls return object, so callers must cast or serialize the result.
        /// </summary>
        object AddPaymentHistory(PaymentHistory model);

        object GetOrderPaymentHistoryById(Guid documentId);
    }
}
