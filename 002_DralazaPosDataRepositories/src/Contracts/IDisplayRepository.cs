/*
 * Display repository contract: besides generic Display storage it lists display-screen order items
 * per device, finishes one or all items, consolidates by item or document, and moves a document to
 * another table, employee or delivery type. Most results are dynamic, so callers get no
 * compile-time shape.
 */
using Dralaza.Pos.Entities;
using System;
namespace Dralaza.Pos.Data.Repositories.Contracts
{
    public interface IDisplayRepository : IGenericRepository<Display>
    {
        public dynamic GetDisplayScreenOrderItems(string deviceId, bool finished, bool consilidateMode);
        public dynamic FinishOrderItem(Guid Id, DateTime? cardDate, DisplayScreenOrderItemStatus? status, bool revert, List<Guid> list);
        public dynamic FinishAllItems();
        public bool TransferOrDeliveryTypeDisplayScreenOrder(Guid DocumentId, Guid? TableId, Guid? EmployeeId, DeliveryType? deliveryType);
        public dynamic ConsolidateAllItems(Guid DocumentId);
        public dynamic ConsolidateItem(Guid ItemId);
    }
}
