/*
 * Splits one sales order into two: the caller passes the old order as it should stay and the new
 * order holding the items that move, and the stored state of both is rewritten to match. The old
 * order's stored items are walked once; quantities that move are traced through its display-screen
 * entries, kept items are updated, fully moved items and their combo children are queued for
 * deletion, and combo children of a split parent are scaled down. Each new-order item then gets a
 * fresh id, copies of its combo children are added, and the display entries found earlier are
 * repointed or inserted under the new order. Item and display changes go to the context, totals go
 * out by raw SQL, SaveChanges persists the rest, and null is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework;
using Dralaza.Pos.Framework.Exceptions;
 
namespace Dralaza.Pos.Data.Repositories
{
    public partial class SalesOrderRepository : GenericRepository<SalesOrder>, ISalesOrderRepository
    {
        /// <summary>
        /// salesOrderOld carries the items and quantities that stay; salesOrderNew carries the
        /// moved items, keyed by the ids they had in the old order. printAfterOrder decides whether
        /// combo children copy their quantity into LastQuantity.
        /// </summary>
        public IQueryable<SalesOrder> SplitOrders(SalesOrder salesOrderOld, SalesOrder salesOrderNew, bool isAdmin, bool printAfterOrder = false)
        {
            // Both stored orders with their items, each item's combo parent and product, read
            // without tracking; the code attaches what it changes further down.
            var q = this.Context.SalesOrders.AsNoTracking().
                Where(g => g.Id == salesOrderOld.Id || g.Id == salesOrderNew.Id).
                AsNoTracking().
                Include(g => g.SalesOrderItems).ThenInclude(g => g.ComboParent).AsNoTracking().
                Include(g => g.SalesOrderItems).ThenInclude(g => g.Product).AsNoTracking();


            // VAT levels for the kept items, used to take VAT out of their prices when the old
            // order's subtotal is rebuilt.
            var productIds = salesOrderOld.SalesOrderItems.ToList().Select(g => g.ProductId).ToList();
            var products = this.Context.Products.AsNoTracking().Where(p => productIds.Contains(p.Id) || productIds.Contains(p.Id))
                .AsNoTracking().Include(g=>g.Vat).ToList();
            // The stored old order; its DeviceId must match the caller's unless isAdmin is set.
            var oldSo = q.AsNoTracking().FirstOrDefault(g => g.Id.Equals(salesOrderOld.Id));
            if(!isAdmin && oldSo.DeviceId != salesOrderOld.DeviceId)
            {
                throw new DralazaGeneralException("device_mismatch");
            }

            // Only DeviceId is flagged as modified on this entry; the other header fields are not
            // saved through the context.
            oldSo.DeviceId = salesOrderOld.DeviceId;
            this.Context.Entry(oldSo).Property(g => g.DeviceId).IsModified = true;

            // The stored new order, found in the same query as the old one.
            var newSo  = q.AsNoTracking().FirstOrDefault(g => g.Id.Equals(salesOrderNew.Id));
            newSo.DeviceId = salesOrderNew.DeviceId;
            var dispalyScreenOrdersItems = this.Context.DisplayScreenOrderItems.Where(g=>g.DocumentId.Equals(salesOrderOld.Id));

            if (oldSo != null)
            {
                // Net subtotal: each kept line's gross amount, price times quantity, is divided by
                // one plus its product's VAT level over 100; the VAT amount is then the gross
                // total minus this net.
                oldSo.SubTotal = salesOrderOld.SalesOrderItems.Select(g => g.PricePerUnit * g.Quantity / (1 + products.FirstOrDefault(k => k.Id.Equals(g.ProductId)).Vat.Level / 100)).Sum();
                oldSo.VatAmount = salesOrderOld.SalesOrderItems.Select(g => g.PricePerUnit * g.Quantity).Sum() - oldSo.SubTotal;
                // The stored items of the old order; the loop below changes them in place, and the
                // new-order pass later reads their combo children from this same collection.
                var salesOrderItems = oldSo.SalesOrderItems;
                var displayScreenItemsInsert = new List<DisplayScreenOrderItem>();
                var displayScreenItemsUpdate =  new List<DisplayScreenOrderItem>();
                // One entry per display item to move: the id it will have, its parent display id
                // (null at top level), its document item id, the quantity that moves, the source
                // entry, and true when the whole entry moves rather than a part of it.
                var oldDisplayItemsMoved = new List<Tuple<Guid, Guid?, Guid, double, DisplayScreenOrderItem, bool>>();
                // Every display entry of the old order, untracked, so the split can change them in
                // memory before deciding what to save.
                var oldDisplayItems = this.Context.DisplayScreenOrderItems.AsNoTracking().Where(g => g.DocumentId.Equals(oldSo.Id)).ToList();
                var deleteItems = new List<SalesOrderItem>();
                var updateItems = new List<SalesOrderItem>();
                foreach(var item in oldSo.SalesOrderItems.ToList())
                { 

                    // Items that are not combo children are matched against the kept version by
                    // id; combo children are handled in the else branch below.
                    if (!item.IsComboItem)
                    {
                        var salesOrderItemNew = salesOrderOld.SalesOrderItems.FirstOrDefault(g => item.Id == g.Id);
                        // Used only to check that the item has any display entry at all.
                        var oldDisplayScreenItem = oldDisplayItems.Where(g=>g.DocumentItemId.Equals(item.Id)).LastOrDefault();
                        if (oldDisplayScreenItem != null)
                        {
                            // Quantity that moves to the new order: stored quantity minus kept
                            // quantity, or all of it when the item is not kept. Example: stored 5,
                            // kept 2, so 3 moves.
                            double deleteCount = item.Quantity - (salesOrderItemNew != null ? salesOrderItemNew.Quantity : 0);
                            var stop = deleteCount == 0;
                            // Newest entries are used up first. With 3 to move and entries of 1
                            // then 4: the 1 moves whole and 2 remain; the 4 is cut to 2 and a new
                            // entry of 2 is made for the new order.
                            oldDisplayItems.Where(g => g.DocumentItemId.Equals(item.Id)).OrderByDescending(g=>g.Date).ToList().ForEach(oi =>
                            {
                                if (!stop)
                                {
                                    // An exact fit moves the entry whole, with its combo entries,
                                    // and ends the walk.
                                    if(oi.Quantity == Math.Abs(deleteCount))
                                    {
                                        oldDisplayItemsMoved.Add(new Tuple<Guid, Guid?, Guid, double, DisplayScreenOrderItem, bool>(oi.Id, null, oi.DocumentItemId, oi.Quantity, oi, true));
                                        var oldDisplayScreenItemCombo = oldDisplayItems.Where(gg => gg.ParentId == oi.Id).ToList();
                                        if (oldDisplayScreenItemCombo.Any())
                                        {
                                            oldDisplayScreenItemCombo.ForEach(cmb => oldDisplayItemsMoved.Add(new Tuple<Guid, Guid?, Guid, double, DisplayScreenOrderItem, bool>(cmb.Id, oi.Id, cmb.DocumentItemId, cmb.Quantity, cmb, true)));
                                        }
                                        stop = true;
                                    }else if(Math.Abs(deleteCount) > oi.Quantity)
                                    {
                                        // An entry smaller than what is left moves whole and the
                                        // walk goes on to older entries.
                                        oldDisplayItemsMoved.Add(new Tuple<Guid, Guid?, Guid, double, DisplayScreenOrderItem, bool>(oi.Id, null, oi.DocumentItemId, oi.Quantity, oi, true));
                                        var oldDisplayScreenItemCombo = oldDisplayItems.Where(gg => gg.ParentId == oi.Id).ToList();
                                        if (oldDisplayScreenItemCombo.Any())
                                        {
                                            oldDisplayScreenItemCombo.ForEach(cmb => oldDisplayItemsMoved.Add(new Tuple<Guid, Guid?, Guid, double, DisplayScreenOrderItem, bool>(cmb.Id, oi.Id, cmb.DocumentItemId, cmb.Quantity, cmb, true)));
                                        }

                                    }
                                    else
                                    {
                                        // An entry larger than what is left keeps the rest; the
                                        // moving part becomes a new entry with a fresh id, and
                                        // each combo entry under it gets a copy parented to that
                                        // id.
                                        oi.Quantity = oi.Quantity - deleteCount;
                                        Guid guid = Guid.NewGuid();
                                        oldDisplayItemsMoved.Add(new Tuple<Guid, Guid?, Guid, double, DisplayScreenOrderItem, bool>(guid, null, oi.DocumentItemId, deleteCount, oi, false));
                                       
                                        var oldDisplayScreenItemCombo = oldDisplayItems.Where(gg => gg.ParentId == oi.Id).ToList();
                                        if (oldDisplayScreenItemCombo.Any())
                                        {
                                            oldDisplayScreenItemCombo.ForEach(cmb => oldDisplayItemsMoved.Add(new Tuple<Guid, Guid?, Guid, double, DisplayScreenOrderItem, bool>(Guid.NewGuid(), guid, cmb.DocumentItemId, cmb.Quantity, cmb, false)));
                                        }

                                        displayScreenItemsUpdate.Add(oi);
                                        stop = true;
                                    }
                                    // Lowers what is left to move; once stop is set, later entries
                                    // are skipped.
                                    deleteCount -= oi.Quantity;
                                    
                                }
                            });

                        }
                        // A kept item takes its quantities from the caller's version; an item
                        // missing there has moved fully, so it and its combo children are deleted.
                        if (salesOrderItemNew != null)
                        {
                            
                            item.Quantity = salesOrderItemNew.Quantity;
                            item.LastQuantity = salesOrderItemNew.LastQuantity;
                            updateItems.Add(item);
                        }
                        else
                        {
                            foreach (var child in salesOrderItems.Where(g => g.ComboParentId == item.Id))
                            {
                                deleteItems.Add(child);
                            }
                            deleteItems.Add(item);
                        }
                    }
                    else
                    {
                        
                        // A combo child's parent is looked up in both orders; only a parent
                        // present in both, that is, split, changes the child here.
                        var oldItem = salesOrderOld.SalesOrderItems.FirstOrDefault(g => g.Id == item.ComboParentId);
                        var newItem = salesOrderNew.SalesOrderItems.FirstOrDefault(g => g.Id == item.ComboParentId);
                        double newParentQuantity = 0;
                        double oldParentQuantity = 0;
                        if (newItem != null && oldItem != null)
                        {
                            if (newItem != null)
                            {
                                // Original parent quantity is kept plus moved; the child keeps the
                                // kept share. Example: child 6, parent kept 2 and moved 1, so 6 /
                                // 3 * 2 = 4.
                                newParentQuantity = oldItem.Quantity + newItem.Quantity;
                                oldParentQuantity = newItem.Quantity;
                            }
                            else
                                newParentQuantity = oldItem.Quantity;

                            item.Quantity = (item.Quantity / newParentQuantity) * (newParentQuantity - oldParentQuantity);
                            item.LastQuantity = 0;

                            // LastQuantity follows Quantity only when printing is not deferred and
                            // the parent has a LastQuantity above zero; otherwise it stays 0.
                            if (!printAfterOrder && item.ComboParent.LastQuantity > 0)
                            {
                                item.LastQuantity = item.Quantity;
                            }
                            updateItems.Add(item);

                        }
                        // A combo child without a parent id is removed.
                        if (item.IsComboItem && !item.ComboParentId.HasValue)
                        {
                            deleteItems.Add(item);
                        }
                    }
                }
                // VAT levels for the moved items, for the new order's subtotal, worked out the
                // same way as the old one's.
                var newSoProductIds = salesOrderNew.SalesOrderItems.ToList().Select(g => g.ProductId).ToList();
                var newSoProducts = this.Context.Products.AsNoTracking().Where(p => newSoProductIds.Contains(p.Id) || newSoProductIds.Contains(p.Id))
           .AsNoTracking().Include(g => g.Vat).ToList();
                if (newSo != null)
                {
                    newSo.SubTotal = salesOrderNew.SalesOrderItems.Select(g => g.PricePerUnit * g.Quantity / (1 + newSoProducts.FirstOrDefault(k => k.Id.Equals(g.ProductId)).Vat.Level / 100)).Sum();
                    newSo.VatAmount = salesOrderNew.SalesOrderItems.Select(g => g.PricePerUnit * g.Quantity).Sum() - newSo.SubTotal;
                    var dateNow = DateTime.Now;
                    // Each moved item gets a new id and copies of the old order's combo children
                    // that belong to it; oldId keeps the earlier id for matching children and
                    // display entries.
                    salesOrderNew.SalesOrderItems.ToList().ForEach(item =>
                    {
                        Guid oldId = item.Id;
                        var addItems = new List<SalesOrderItem>();
                        salesOrderItems.Where(g => g.ComboParentId == item.Id).ToList().ForEach(salesOrderItemComb =>
                        {

                            addItems.Add(salesOrderItemComb);

                        });
                        // The id changes on the caller's item itself, so the AddRange of
                        // salesOrderNew items below inserts rows with fresh ids.
                        item.Id = Guid.NewGuid();
                        // The new id of each copied child, by the id of the child it copies.
                        var childIds = new Dictionary<Guid, Guid>();
                        foreach(var addItem in addItems)
                        {
                            var newChild = new SalesOrderItem();
                            newChild.SalesOrderId = addItem.SalesOrderId;
                            newChild.ProductId = addItem.ProductId;
                            newChild.PricePerUnit = addItem.PricePerUnit;
                            newChild.Quantity = addItem.Quantity;
                            newChild.IndexNumber = addItem.IndexNumber;
                            newChild.IsComboItem = addItem.IsComboItem;
                            newChild.IsPrinted = addItem.IsPrinted;
                            newChild.VatId = addItem.VatId;
                            newChild.LastQuantity = 0;
                            newChild.LastUpdated = addItem.LastUpdated;
                            newChild.LastUpdatedQuantity = addItem.LastUpdatedQuantity;
                            newChild.ComboParentId = item.Id;
                            newChild.DocumentId = item.DocumentId;
                            // A parent still present in the old order was split; a parent absent
                            // there moved fully, and its children's copies keep their full
                            // quantity.
                            var itemOldChild = salesOrderOld.SalesOrderItems.FirstOrDefault(e => e.Id == oldId);
                            // Finds the item just re-keyed, since ComboParentId already holds its
                            // new id.
                            var itemNewChild = salesOrderNew.SalesOrderItems.FirstOrDefault(e => e.Id == newChild.ComboParentId);
                            double newParentQuantity = 0;
                            double oldParentQuantity = 0;
                            if (itemOldChild != null)
                            {
                                newParentQuantity = itemOldChild.Quantity + itemNewChild.Quantity;
                                oldParentQuantity = itemNewChild.Quantity;
                            }
                            else
                                newParentQuantity = itemNewChild.Quantity;

                            // The child takes the share that matches what its parent moves. A
                            // child whose parent partly stays already holds the kept share.
                            if (itemOldChild != null)
                                newChild.Quantity = newChild.Quantity / (newParentQuantity - oldParentQuantity) * oldParentQuantity;
                            // Same LastQuantity rule as for the kept combo children above.
                            if (!printAfterOrder && addItem.ComboParent.LastQuantity > 0)
                            {
                                newChild.LastQuantity = newChild.Quantity;
                            }
                            newChild.Id = Guid.NewGuid();
                            // Lets the display entries of this child, which still hold the child's
                            // old id, be pointed at its copy below.
                            childIds[addItem.Id] = newChild.Id;
                            this.Context.SalesOrderItems.Add(newChild);
                        }
                        

                        // Every moved item of this split gets the same timestamp.
                        item.LastUpdated = dateNow;
                        // Display entries that move whole are repointed to the new order and item (a
                        // combo child's entry to the child's copy), and are shown under the new
                        // order's number.
                        oldDisplayItemsMoved.Where(gg => gg.Item6 && (gg.Item5.DocumentItemId.Equals(oldId) || gg.Item5.ComboParentId.Equals(oldId))).ToList().ForEach(ditem =>
                        {
                            ditem.Item5.DocumentId = newSo.Id;
                            ditem.Item5.DocumentItemId = childIds.GetValueOrDefault(ditem.Item5.DocumentItemId, item.Id);
                            ditem.Item5.Code = $"#{newSo.Number}";
                            displayScreenItemsUpdate.Add(ditem.Item5);

                        });

                        // Entries split off earlier become new display rows with the ids prepared
                        // in the tuple, the new order's id and number, and this device's id as
                        // source.
                        oldDisplayItemsMoved.Where(gg => !gg.Item6 && (gg.Item5.DocumentItemId.Equals(oldId) || gg.Item5.ComboParentId.Equals(oldId))).ToList().ForEach(ditem =>
                            {
                                displayScreenItemsInsert.Add(new DisplayScreenOrderItem()
                                {
                                    Id = ditem.Item1,
                                    ParentId = ditem.Item2,
                                    DocumentId = newSo.Id,
                                    DocumentItemId = childIds.GetValueOrDefault(ditem.Item5.DocumentItemId, item.Id),
                                    Quantity = ditem.Item4,
                                    Code = $"#{salesOrderNew.Number}",
                                    ComboParentId = ditem.Item5.ComboParentId,
                                    Comment = ditem.Item5.Comment,
                                    Date = ditem.Item5.Date,
                                    DeliveryType = ditem.Item5.DeliveryType,
                                    EmployeeId = ditem.Item5.EmployeeId,
                                    IsStaff = ditem.Item5.IsStaff,
                                    ProductId = ditem.Item5.ProductId,
                                    PropotionQuantity = ditem.Item5.PropotionQuantity,
                                    Status = ditem.Item5.Status,
                                    TableId = ditem.Item5.TableId,
                                    UpdatedDate = ditem.Item5.UpdatedDate,
                                    SourceDeviceId = _posConfig.DeviceId
                                }) ;
                                
                            
                            });

                    });


                }
                // Untracked items are attached as Deleted; an exception while setting the state is
                // ignored and RemoveRange below still runs on every item.
                deleteItems.ForEach(item =>
                {
                    try
                    {
                        this.Context.Entry<SalesOrderItem>(item).State = EntityState.Deleted;
                    }
                    catch
                    {

                    }
                    
                });
                // Kept items and scaled combo children are attached as Modified, with the same
                // handling of exceptions.
                updateItems.ForEach(item =>
                {
                    try
                    {
                        this.Context.Entry<SalesOrderItem>(item).State = EntityState.Modified;
                    }
                    catch
                    {

                    }
                });
                this.Context.SalesOrderItems.RemoveRange(deleteItems);
                this.Context.SalesOrderItems.UpdateRange(updateItems);
                // Adds the moved items under the ids given to them above.
                this.Context.SalesOrderItems.AddRange(salesOrderNew.SalesOrderItems);


                this.Context.DisplayScreenOrderItems.AddRange(displayScreenItemsInsert);

                // Display entries that were cut down or repointed are attached as Modified.
                displayScreenItemsUpdate.ForEach(item =>
                {
                    try
                    {
                        this.Context.Entry(item).State = EntityState.Modified;
                    }
                    catch
                    {

                    }
                });
                this.Context.DisplayScreenOrderItems.UpdateRange(displayScreenItemsUpdate);

                // Both orders' totals go to the Documents table by raw SQL, with the {n}
                // placeholders sent as parameters; this runs at once, ahead of SaveChanges.
                this.Context.Database.ExecuteSqlRaw("update \"Documents\" set \"SubTotal\"= {0}, \"VatAmount\" = {1} where \"Id\"={2};" +
                    "update \"Documents\" set \"SubTotal\"= {3}, \"VatAmount\" ={4} where \"Id\"={5}",
                    oldSo.SubTotal, oldSo.VatAmount, oldSo.Id,
                    newSo.SubTotal, newSo.VatAmount, newSo.Id);

                // Writes the item and display-screen changes gathered in the context.
                this.Context.SaveChanges();
            }

            return null;
        }
    }
}
