/*
 * Declares display management (create, read, update, delete) and the order-item operations for a
 * display screen: fetching items per device with finished and consolidation flags, finishing one
 * item or all items, and consolidating items by document or by single item.
 */
using Dralaza.Pos.Entities;
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Services.Contracts
{
    public interface IDisplayService
    {
        IEnumerable<Display> Search();
        Display Details(Guid id);
        Display Create(Display display);
        Display Update(Guid id, Display display);
        void Delete(Guid id);
        object GetDisplayScreenOrderItems(string deviceId, bool finished, bool consilidateMode);
        object FinishOrderItem(Guid Id, DateTime? cardDate, DisplayScreenOrderItemStatus? status, bool revert, List<Guid> list);
        object FinishAllItems();
        object ConsolidateAllItems(Guid DocumentId);
        object ConsolidateItem(Guid ItemId);
    }
}
