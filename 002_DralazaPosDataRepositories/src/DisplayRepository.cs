/*
 * Reads and updates kitchen-display order lines (DisplayScreenOrderItems) through the PosDbContext
 * inherited from GenericRepository. The write methods load tracked rows, change status,
 * consolidation or routing fields, mark them with Update and then call SaveChanges once.
 * FinishOrderItem also keeps the linked sales order line's LastUpdatedQuantity in step with lines
 * entering or leaving Done. Most methods return an anonymous object whose Updated flag is whether
 * SaveChanges wrote any row; the transfer method returns that flag as a bool, and the read method
 * returns lines grouped per document for one device.
 */
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories
{
    public class DisplayRepository : GenericRepository<Display>, IDisplayRepository
    {
        public DisplayRepository(PosDbContext context) : base(context)
        {
        }

        /// <summary>
        /// Returns an anonymous object with Updated and NeedCommit. NeedCommit is null when no
        /// display line matched, and true only when at least one line moved forward. A revert alone
        /// still saves but leaves NeedCommit false.
        /// </summary>
        public object FinishOrderItem(Guid Id,
                                    DateTime? cardDate,
                                    DisplayScreenOrderItemStatus? status,
                                    bool revert,
                                    List<Guid>? list = null)
        {
            // If cardDate is there than the order item ran by waiterCard
            // else by sale Order item, so the id is sell order item id
            var items = Context.DisplayScreenOrderItems
                .Where(g => cardDate.HasValue ? g.DocumentId == Id && g.Date == cardDate.Value && (list != null ? list.Contains(g.Id) : false) : g.Id == Id)
                .ToList();

            // When cardDate is set and list is null, the filter matches nothing, so the result is
            // Updated false with NeedCommit null.
            if (items.Any())
            {
                // Loads in one query every sales order line referenced by the matched lines'
                // DocumentItemId. A display line with no matching sales line is skipped below and
                // never changes.
                var salesOrderItems = Context.SalesOrderItems
                    .Where(g => items.Select
                    (i => i.DocumentItemId).Contains(g.Id))
                .ToList();

                // Only the forward branch sets this flag; reverted lines are saved without setting
                // it.
                var needCommit = false;

                foreach (var item in items)
                {
                    if (item != null)
                    {
                        var soi = salesOrderItems.FirstOrDefault(g => g.Id == item.DocumentItemId);

                        if (soi != null)
                        {
                            // reset done items for revert action
                            if (item.Status == DisplayScreenOrderItemStatus.Done && revert)
                            {
                                // Revert example: a Done line of Quantity 2 whose sales line has
                                // LastUpdatedQuantity 5 goes back to Pending, and the sales line
                                // drops to 3. UpdatedDate is left as it was.
                                item.Status = DisplayScreenOrderItemStatus.Pending;

                                soi.LastUpdatedQuantity -= item.Quantity;

                                Context.SalesOrderItems.Update(soi);

                                Context.DisplayScreenOrderItems.Update(item);
                            }
                            // move the status forward (to Done by default) if it isn't a revert request
                            else if (!revert && (item.Status < status || !status.HasValue))
                            {
                                // A null status passes the check above whatever the current status
                                // and sets Done. A given status is applied only when it comes
                                // later in the enum order than the line's current status.
                                item.Status = status ?? DisplayScreenOrderItemStatus.Done;
                                item.UpdatedDate = DateTime.Now;

                                // زيادة عدد الطلبات التي تمت
                                if (item.Status.Equals(DisplayScreenOrderItemStatus.Done))
                                {
                                    // Only reaching Done adds to the sales line:
                                    // LastUpdatedQuantity 3 plus Quantity 2 gives 5. A lower
                                    // forward step leaves it unchanged.
                                    soi.LastUpdatedQuantity += item.Quantity;

                                    Context.SalesOrderItems.Update(soi);
                                }

                                Context.DisplayScreenOrderItems.Update(item);

                                needCommit = true;
                            }
                        }
                    }
                }

                // SaveChanges returns the number of written rows, so any write gives Updated true.
                return new { Updated = Context.SaveChanges() > 0, NeedCommit = needCommit };
            }

            return new { Updated = false, NeedCommit = (bool?)null };
        }

        public object FinishAllItems()
        {
            // Takes every line before Done, across all documents and devices. It marks them Done
            // without touching the sales order lines' LastUpdatedQuantity, unlike FinishOrderItem.
            List<DisplayScreenOrderItem> rms = Context.DisplayScreenOrderItems.Where(g => g.Status < DisplayScreenOrderItemStatus.Done).ToList();

            if (rms.Any())
            {
                foreach (DisplayScreenOrderItem item in rms)
                {
                    if (item != null)
                    {
                        item.Status = DisplayScreenOrderItemStatus.Done;
                        item.UpdatedDate = DateTime.Now;

                        Context.DisplayScreenOrderItems.Update(item);
                    }
                }

                return new { Updated = Context.SaveChanges() > 0 };
            }

            return new { Updated = false };
        }

        /// <summary>
        /// Null arguments mean keep the current value, so TableId, EmployeeId and DeliveryType can
        /// be replaced here but not cleared. When the document has no display lines, nothing is
        /// saved and the result is false.
        /// </summary>
        public bool TransferOrDeliveryTypeDisplayScreenOrder(Guid DocumentId,
                                    Guid? TableId,
                                    Guid? EmployeeId,
                                    DeliveryType? deliveryType)
        {
            var items = Context.DisplayScreenOrderItems.Where(g => g.DocumentId == DocumentId).ToList();

            foreach (var item in items)
            {
                // TableId is compared as a nullable, so a line with no table receives the new
                // table.
                if (TableId.HasValue && TableId != item.TableId)
                {
                    item.TableId = TableId;
                }

                if (EmployeeId.HasValue && EmployeeId != item.EmployeeId)
                {
                    item.EmployeeId = EmployeeId.Value;
                }

                if (deliveryType.HasValue && deliveryType != item.DeliveryType)
                {
                    item.DeliveryType = deliveryType.Value;
                }

                try
                {
                    Context.DisplayScreenOrderItems.Update(item);
                }
                catch { }
            }

            return Context.SaveChanges() > 0;
        }

        /// <summary>
        /// Lines already consolidated keep their original ConsolidatedTime; only the rest are
        /// stamped now.
        /// </summary>
        public object ConsolidateAllItems(Guid DocumentId)
        {
            var items = Context.DisplayScreenOrderItems
                     .Where(g => g.DocumentId == DocumentId)
                     .ToList();

            if (items.Any())
            {
                // When every line is already consolidated, no line is updated here.
                foreach (var item in items.Where(i => !i.Consolidated))
                {
                    item.Consolidated = true;
                    item.ConsolidatedTime = DateTime.Now;

                    Context.DisplayScreenOrderItems.Update(item);
                }

                return new { Updated = Context.SaveChanges() > 0 };
            }

            return new { Updated = false };
        }

        public object ConsolidateItem(Guid ItemId)
        {
            // Find looks the row up by primary key; a missing id returns Updated false.
            var displayScreenOrderItem = Context.DisplayScreenOrderItems.Find(ItemId);

            if (displayScreenOrderItem != null)
            {
                // Unlike ConsolidateAllItems, this also re-stamps ConsolidatedTime on a line that
                // is already consolidated.
                displayScreenOrderItem.Consolidated = true;
                displayScreenOrderItem.ConsolidatedTime = DateTime.Now;

                Context.DisplayScreenOrderItems.Update(displayScreenOrderItem);

                return new { Updated = Context.SaveChanges() > 0 };
            }

            return new { Updated = false };
        }
    
        /// <summary>
        /// The kitchen-display lines for the displays of this device: the lines whose product's
        /// category is linked to one of them, still to prepare (before Done) or, with finished,
        /// the done ones; consilidateMode keeps only the lines not consolidated yet. Grouped by
        /// order, oldest first, each with the product, waiter and table.
        /// </summary>
        public object GetDisplayScreenOrderItems(string deviceId, bool finished, bool consilidateMode)
        {
            // This query is not run on its own. It is composed into the query below as a subquery
            // of category ids linked to this device's displays.
            var categoryIds = Context.Set<ProductCategoryDisplay>()
                .Where(g => g.Display.DeviceId == deviceId)
                .Select(g => g.ProductCategoryId);

            // The inner join on Products drops lines whose product is missing or has no category.
            // The left joins on Employees and Tables keep lines without a waiter or table, with
            // null names. TableNumber is cast to int? so that a missing table yields null.
            var items = (from item in Context.DisplayScreenOrderItems
                         join product in Context.Products on item.ProductId equals product.Id
                         where product.CategoryId != null && categoryIds.Contains(product.CategoryId.Value)
                               && (finished ? item.Status == DisplayScreenOrderItemStatus.Done : item.Status < DisplayScreenOrderItemStatus.Done)
                               && (!consilidateMode || !item.Consolidated)
                         join employee in Context.Employees on item.EmployeeId equals employee.Id into employees
                         from employee in employees.DefaultIfEmpty()
                         join table in Context.Tables on item.TableId equals (Guid?)table.Id into tables
                         from table in tables.DefaultIfEmpty()
                         orderby item.Date, item.IndexNumber
                         select new
                         {
                             item.Id, item.DocumentId, item.DocumentItemId, item.ProductId, ProductName = product.Name,
                             item.ParentId, item.ComboParentId, item.Quantity, item.PropotionQuantity, item.Comment,
                             item.IsStaff, item.DeliveryType, item.Status, item.Date, item.UpdatedDate, item.IndexNumber,
                             item.Consolidated, item.ConsolidatedTime, item.SourceDeviceId, item.Code,
                             item.EmployeeId, EmployeeName = employee.Name,
                             item.TableId, TableName = table.Name, TableNumber = (int?)table.Number
                         }).ToList();

            // Grouping runs in memory after ToList, and each group keeps its lines in Date,
            // IndexNumber order. A group's Date is the earliest line Date, and groups are ordered
            // by it.
            return items.GroupBy(g => g.DocumentId)
                .Select(g => new { DocumentId = g.Key, Date = g.Min(i => i.Date), Items = g.ToList() })
                .OrderBy(g => g.Date)
                .ToList();
        }
}
}
