/*
 * A repository for sales order lines on the shared EF Core context from GenericRepository. It also
 * reads and writes payments, display-screen rows, products and payment history. GetOrderItems
 * refuses orders that already have a payment and enforces device and waiter rules for table
 * orders, then loads product data for the client. SaveOrUpdateAll adds new lines, brings the
 * display-screen rows in line with each line's quantity, and updates lines and the order in one
 * SaveChanges. It then reads the lines back through GetOrderItemsRaw. The Z.EntityFramework.Plus
 * Update and Delete calls run straight against the database, outside SaveChanges.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Entities.Reports;
using Dralaza.Pos.Framework.Exceptions;
using Z.EntityFramework.Plus;

namespace Dralaza.Pos.Data.Repositories
{
    /// <summary>
    /// Context comes from the GenericRepository base. Every method works on that one context, so
    /// tracked changes made by one call are saved by whichever call next runs SaveChanges.
    /// </summary>
    public class SalesOrderItemRepository : GenericRepository<SalesOrderItem>, ISalesOrderItemRepository
    {
        /// <summary>
        /// Supplies the Localizator and LanguageCode used for user-facing exception messages, and
        /// the DeviceId stamped as SourceDeviceId on every display-screen row this class creates.
        /// </summary>
        private readonly PosConfig _posConfig;

        public SalesOrderItemRepository(PosDbContext context, PosConfig posConfig) : base(context)
        {
            _posConfig = posConfig;
        }

        /// <summary>
        /// Copies Quantity into LastQuantity for every item of the document in one set-based UPDATE
        /// that runs at once, without SaveChanges and without touching tracked entities. It returns
        /// true even when no rows match, and swallows any exception, returning false.
        /// </summary>
        public bool UpdateLastQuantity(Guid SalesOrderId)
        {
            try
            {
                Context.DocumentItems
                    .Where(g => g.DocumentId.Equals(SalesOrderId))
                    .Update(g => new DocumentItem
                    {
                        LastQuantity = g.Quantity
                    });
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The rows are grouped in memory by product, calendar day, hour and combo flag, so two
        /// sales of one product at 14:05 and 14:50 on the same day form one row. Quantity and Total
        /// are summed, while PricePerUnit is a plain average of the line prices: lines at 2 and 4
        /// give 3 whatever their quantities. Code, number and date come from whichever line is
        /// first in the group. LastUpdated falls back to the order date when it is null. A null or
        /// empty productId applies no product filter.
        /// </summary>
        public List<ProductSalesReportItem> ProductHourlySales(
            bool showAll,
            DateTime fromDate,
            DateTime toDate, Guid? productId)
        {
            // The report joins the ids of paid orders to lines, so each line counts once. Without
            // showAll, payments of method value 3 are left out.
            // Orders with status values 0, 3 and 6 are always excluded.
            return Context.Payments.Where(k => showAll || (int)k.PaymentMethod != 3).Select(k => k.DocumentId).Distinct().Join(
                    Context.SalesOrderItems,
                    k => k,
                    p => p.DocumentId,
                    (k, p) => new { k, p }
                ).Where(h => h.p.Document.Date >= fromDate &&
                             h.p.Document.Date <= toDate && (int)h.p.Document.Status != 3 &&
                             (int)h.p.Document.Status != 0 && (int)h.p.Document.Status != 6 &&
                             (productId != null && productId != Guid.Empty ? h.p.ProductId == productId : true))
                .Select(h => h.p)
                .Include(p => p.Product).Include(p => p.SalesOrder).AsEnumerable()
                .GroupBy(g => new { g.ProductId, Day = g.SalesOrder.Date.Value.Date, Hour = g.SalesOrder.Date.Value.Hour, IsComboItem = g.IsComboItem })
                .Select(g => new ProductSalesReportItem
                {
                    ProductName = g.First().Product.Name,
                    Quantity = g.Select(e => e.Quantity).Sum(),
                    DocumentCode = g.First().SalesOrder.Code,
                    DocumentNumber = g.First().SalesOrder.Number,
                    PricePerUnit = g.Select(e => e.PricePerUnit).Average(),
                    Total = g.Select(e => e.Total).Sum(),
                    IsComboItem = g.First().IsComboItem,
                    Date = g.First().SalesOrder.Date,
                    LastUpdated = g.First().SalesOrder.LastUpdated != null
                        ? g.First().SalesOrder.LastUpdated
                        : g.First().SalesOrder.Date,
                }).ToList();
        }

        /// <summary>
        /// Uses the same payment join and status filter as ProductHourlySales, but groups only by
        /// product and combo flag over the whole range, so each product has at most one row per
        /// combo flag. A null or empty employeeId applies no employee filter. Code, number and date
        /// again come from the first line of each group, so they name just one of the orders that
        /// were summed.
        /// </summary>
        public List<ProductSalesReportItem> ProductSales(
            bool showAll,
            DateTime fromDate,
            DateTime toDate, Guid? productId, Guid? employeeId)
        {
            return Context.Payments.Where(k => showAll || (int)k.PaymentMethod != 3).Select(k => k.DocumentId).Distinct().Join(
                    Context.SalesOrderItems,
                    k => k,
                    p => p.DocumentId,
                    (k, p) => new { k, p }
                ).Where(h => h.p.Document.Date >= fromDate &&
                             h.p.Document.Date <= toDate && (int)h.p.Document.Status != 3 &&
                             (int)h.p.Document.Status != 0 && (int)h.p.Document.Status != 6 &&
                             (productId != null && productId != Guid.Empty ? h.p.ProductId == productId : true) &&
                             (employeeId != null && employeeId != Guid.Empty ? h.p.SalesOrder.EmployeeId == employeeId : true))
                .Select(h => h.p)
                .Include(p => p.Product).Include(p => p.SalesOrder).AsEnumerable()
                .GroupBy(g => new { g.ProductId, IsComboItem = g.IsComboItem })
                .Select(g => new ProductSalesReportItem
                {
                    ProductName = g.First().Product.Name,
                    Quantity = g.Select(e => e.Quantity).Sum(),
                    DocumentCode = g.First().SalesOrder.Code,
                    DocumentNumber = g.First().SalesOrder.Number,
                    PricePerUnit = g.Select(e => e.PricePerUnit).Average(),
                    Total = g.Select(e => e.Total).Sum(),
                    IsComboItem = g.First().IsComboItem,
                    Date = g.First().SalesOrder.Date,
                }).ToList();
        }

        /// <summary>
        /// Checks run in this order: the payment check, then the table checks, then the optional
        /// deletion of stored lines, and only after that the product data is loaded. Any failed
        /// check throws before anything is deleted, although the payment check may first close the
        /// order. The returned SalesOrderItem list is always empty. The caller gets products, combo
        /// components and the order header.
        /// </summary>
        public SalesOrderAllModel GetOrderItems(
            List<Guid?> productIds,
            Guid salesOrderId,
            bool deleteOrderItems,
            Guid employeeId, bool isAdmin, string deviceId, List<SalesOrderItem> salesOrderItemsAll,Guid currentEpmployeId)
        {
            // A lightweight untracked projection used only for the checks below. It is null when
            // the order does not exist, and then all table checks are skipped.
            var salesOrder = Context.SalesOrders.Where(e => e.Id == salesOrderId).Select(e => new
            {
                e.Number,
                e.Date,
                e.DeviceId,
                e.EmployeeId,
                e.Status,
                HasTable = e.Table != null ? true : false,
                tableEmployeId = e.Table != null ? e.Table.EmployeeId : null
            }).AsNoTracking().FirstOrDefault();
            // Any payment for the order stops the call. An order not yet Closed is closed and
            // saved first, and a localized exception is thrown in every case, so a paid order
            // never yields items.
            if (Context.Payments.Any(e => e.DocumentId == salesOrderId))
            {
                if (salesOrder != null && salesOrder.Status != DocumentStatus.Closed)
                {
                    CloseOrderIfPaymentAlreadyExist(salesOrderId);
                }

                throw new DralazaGeneralException(_posConfig.Localizator.Get(
                    "Porosia nuk mund te realizohet sepse eshte mbyllur me heret", _posConfig.LanguageCode));
            }

            ;

            // Device and waiter rules apply only to orders bound to a table. Admins pass both
            // checks.
            if (salesOrder != null && salesOrder.HasTable)
            {
                // This exception carries a fixed key rather than a localized message.
                if (!isAdmin && salesOrder != null && salesOrder.DeviceId != deviceId)
                {
                    throw new DralazaGeneralException("device_mismatch");
                }

                // A non-admin passes when the table's employee is the caller, or when the caller
                // is both the order's employee and currentEpmployeId. Example: table waiter A,
                // order waiter B, employeeId B, current B passes. The same call with current C
                // throws. A table with no employee compares null against employeeId, which always
                // differs, so only the second test can let the caller through.
                if (!isAdmin && salesOrder != null &&
                    (salesOrder.tableEmployeId != employeeId &&
                     (employeeId != salesOrder.EmployeeId || employeeId != currentEpmployeId)))


                {
                    throw new DralazaGeneralException(
                        _posConfig.Localizator.Get("Tavolina eshte zene nga kamarier tjeter",
                            _posConfig.LanguageCode));
                }
            }

            // When requested, every stored line of the order is deleted and saved at once, before
            // the product data is read. An exception here leaves the order untouched and
            // propagates.
            if (deleteOrderItems)
            {
                //delete
                try
                {
                    // Loaded untracked. RemoveRange below attaches these rows in the Deleted
                    // state, so SaveChanges issues a DELETE for each one.
                    var docItemsdb = Context.SalesOrderItems.AsNoTracking()
                        .Where(g => g.SalesOrderId == salesOrderId).ToList();
                    var newItems = salesOrderItemsAll.Select(g =>
                            new { ProductId = g.ProductId, Quantity = g.Quantity, IsCombi = g.IsComboItem, Id = g.Id })
                        .ToList();

                    var oldItems = docItemsdb.Select(g =>
                        new
                        {
                            ProductId = g.ProductId, Quantity = g.Quantity, PricePerUnit = g.PricePerUnit,
                            IsCombi = g.IsComboItem,
                            Id = g.Id,
                        }).ToList();

                    try
                    {
                        oldItems.ForEach(item =>
                        {
                            var exist = newItems.FirstOrDefault(g => g.Id == item.Id);
                        });
                    }
                    catch
                    {
                    }

                    try
                    {
                        Context.Attach(docItemsdb);
                    }
                    catch
                    {
                    }

                    Context.SalesOrderItems.RemoveRange(docItemsdb);

                    Context.SaveChanges();
                }
                catch
                {
                    throw;
                }
            }

            // The model is built from fresh untracked queries. An empty productIds gives empty
            // Product and ProductItem lists. productIds holds nullable Guids so the same list can
            // filter both Id and ParentProductId.
            var model = new SalesOrderAllModel();
            model.Product = Context.Products
                .Where(product => productIds.Contains(product.Id))
                .Include(e => e.Vat)
                .AsNoTracking()
                .ToList();
            // Rows whose parent is one of the requested products, each with its component product
            // and that product's VAT, so the client can expand combos without further calls.
            model.ProductItem = Context.ProductItems.Where(productItem => productIds.Contains(productItem.ParentProductId))
                .Include(e => e.ParentProduct)
                .Include(e => e.Product)
                .ThenInclude(g => g.Vat)
                .AsNoTracking()
                .ToList();
            model.SalesOrderItem = new List<SalesOrderItem>();
            // The order with its employee and table. This is null when the id is unknown, and the
            // method still returns the model.
            model.SalesOrder = Context.SalesOrders.Where(so => so.Id == salesOrderId).Include(g => g.Employee)
                .Include(g => g.Table).AsNoTracking().FirstOrDefault();

            if (model.SalesOrderItem == null)
            {
                model.SalesOrderItem = new List<SalesOrderItem>();
            }

            return model;
        }

        /// <summary>
        /// Loads the order tracked, sets it to Closed and saves at once. Any exception, including
        /// one raised when no order is found, is caught and returns false.
        /// </summary>
        private bool CloseOrderIfPaymentAlreadyExist(Guid Id)
        {
            try
            {
                var order = Context.SalesOrders.FirstOrDefault(g => g.Id == Id);

                order.Status = DocumentStatus.Closed;
                Context.SalesOrders.Update(order);

                // True only when at least one row was written.
                return Context.SaveChanges() > 0;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// insertItems is treated as the full current list of the order's lines, combo sub-lines
        /// included. Display rows whose line is absent from it are deleted. Only non-combo lines
        /// drive the display logic, and each brings along the combo lines whose ComboParentId is
        /// its Id. Non-combo lines must carry LastUpdated, and the order must carry EmployeeId,
        /// because both are read with .Value. Nothing tracked is saved until the single SaveChanges
        /// near the end.
        /// </summary>
        public List<SalesOrderItemFetchModel> SaveOrUpdateAll(
            List<SalesOrderItem> insertItems,
            List<SalesOrderItem> updateItems,
            bool updateJustSalesOrder, SalesOrder salesOrder, bool stafFlag)
        {
            try
            {
                // With lines to insert, the display rows are rebuilt against them. Otherwise,
                // unless updateJustSalesOrder is set, every display row of the order is dropped in
                // the else branch below.
                if (insertItems.Any())
                {
                    Context.SalesOrderItems.AddRange(insertItems);
                    // All display rows already stored for the order, loaded tracked so the Update
                    // and Remove calls below act on these instances.
                    var displayOrderItems = Context.DisplayScreenOrderItems
                        .Where(g => g.DocumentId.Equals(salesOrder.Id)).ToList();
                    var comboItems = insertItems.Where(g => g.IsComboItem).ToList();
                    // Sums the quantity already sent to the display for each line id. A combo
                    // child row is keyed by its own sub-line id, so parent and child totals stay
                    // apart.
                    var groupedDisplayItems = displayOrderItems.GroupBy(g => g.DocumentItemId).Select(g =>
                        new
                        {
                            DocumetItemId = g.Key,
                            Total = g.Sum(gg => gg.Quantity),
                        }).ToList();
                    insertItems.Where(g => !g.IsComboItem).ToList().ForEach(item =>
                    {
                        // The last row for the line is compared by Date with item.LastUpdated. New
                        // parent rows are stamped with that LastUpdated, so an unchanged line
                        // matches here on the next call.
                        var oItemDb = displayOrderItems.Where(g => g.DocumentItemId.Equals(item.Id))
                            .LastOrDefault();
                        var comboDisplayItems = displayOrderItems.Where(g => g.ComboParentId.Equals(item.Id));

                        if (oItemDb != null)
                        {
                            // Quantity already on the display for this line. It is 0 when no total
                            // exists, and then the difference to send is the whole line quantity.
                            var LastQuantity = groupedDisplayItems.Where(lq => lq.DocumetItemId.Equals(item.Id))
                                .Select(lq => lq.Total).DefaultIfEmpty(0).FirstOrDefault();

                            {
                                // A matching Date means the line has not changed since it was last
                                // sent. Only comments are copied, on the latest row and on its
                                // combo child rows.
                                if (oItemDb.Date == item.LastUpdated.Value)
                                {
                                    if (oItemDb.Comment != item.Description)
                                    {
                                        oItemDb.Comment = item.Description;
                                        Context.DisplayScreenOrderItems.Update(oItemDb);
                                    }

                                    comboDisplayItems.Where(combiItem => combiItem.ParentId.Equals(oItemDb.Id))
                                        .ToList().ForEach(sItem =>
                                        {
                                            try
                                            {
                                                // A child row whose sub-line is not among the
                                                // inserted combo lines throws on the null lookup,
                                                // and the empty catch skips it.
                                                var subItemDesc = comboItems
                                                    .Where(g => g.Id.Equals(sItem.DocumentItemId)).FirstOrDefault()
                                                    .Description;

                                                if (sItem.Comment != subItemDesc)
                                                {
                                                    sItem.Comment = subItemDesc;
                                                    Context.DisplayScreenOrderItems.Update(sItem);
                                                }
                                            }
                                            catch
                                            {
                                            }
                                        });
                                }
                                else if (item.Quantity - LastQuantity < 0)
                                {
                                    //delete
                                    double deleteCount = item.Quantity - LastQuantity;
                                    // Only parent rows are walked, newest first, and deleteCount
                                    // moves toward zero as rows are consumed. Example: rows of 2
                                    // then 3 (total 5) with a new quantity of 2 give deleteCount
                                    // −3. The row of 2 is removed with its children, leaving −1.
                                    // The row of 3 then drops to 2 and the walk stops, so the
                                    // display total becomes 2.
                                    bool stop = false;
                                    var resReu = displayOrderItems.Where(g =>
                                            g.DocumentItemId.Equals(item.Id) && g.ParentId == null)
                                        .OrderByDescending(g => g.Date)
                                        .ToList();
                                    resReu.ForEach(oi =>
                                    {
                                        if (!stop)
                                        {
                                            // An exact match removes the row with its children and
                                            // ends the walk.
                                            if (oi.Quantity == Math.Abs(deleteCount))
                                            {
                                                Context.DisplayScreenOrderItems.Remove(oi);
                                                var combiItems = displayOrderItems
                                                    .Where(combiItems => combiItems.ParentId.Equals(oi.Id))
                                                    .ToList();
                                                if (combiItems.Any())
                                                {
                                                    Context.DisplayScreenOrderItems.RemoveRange(combiItems);
                                                }

                                                stop = true;
                                            }
                                            else if (Math.Abs(deleteCount) > oi.Quantity)
                                            {
                                                Context.DisplayScreenOrderItems.Remove(oi);

                                                var combiItems = displayOrderItems
                                                    .Where(combiItems => combiItems.ParentId.Equals(oi.Id))
                                                    .ToList();
                                                if (combiItems.Any())
                                                {
                                                    Context.DisplayScreenOrderItems.RemoveRange(combiItems);
                                                }
                                            }
                                            else
                                            {
                                                // The row is larger than what remains, so it is
                                                // reduced by the negative deleteCount and kept. Its
                                                // child rows are left unchanged.
                                                oi.Quantity += deleteCount;
                                                Context.DisplayScreenOrderItems.Update(oi);
                                                stop = true;
                                            }

                                            deleteCount += oi.Quantity;
                                        }
                                    });
                                }
                                else if (item.Quantity - LastQuantity > 0)
                                {
                                    // The line grew, so one new parent row carries only the
                                    // increase, for example 3 − 2 = 1, and any earlier rows stay
                                    // as they are.
                                    var parentId = Guid.NewGuid();
                                    Context.DisplayScreenOrderItems.Add(new DisplayScreenOrderItem
                                    {
                                        Id = parentId,
                                        Code = $"#{salesOrder.Number}",
                                        Date = item.LastUpdated.Value,
                                        Comment = item.Description,
                                        DeliveryType = salesOrder.DeliveryType,
                                        ParentId = null,
                                        ComboParentId = null,
                                        DocumentId = salesOrder.Id,
                                        DocumentItemId = item.Id,
                                        EmployeeId = salesOrder.EmployeeId.Value,
                                        ProductId = item.ProductId,
                                        TableId = salesOrder.TableId,
                                        Quantity = item.Quantity - LastQuantity,
                                        UpdatedDate = DateTime.Now,
                                        IsStaff = stafFlag,
                                        Status = DisplayScreenOrderItemStatus.None,
                                        SourceDeviceId = _posConfig.DeviceId,
                                        IndexNumber = item.IndexNumber,
                                    });
                                    comboItems.Where(g => g.ComboParentId.Equals(item.Id)).ToList()
                                        .ForEach(subItem =>
                                        {
                                            // Quantity already sent for this sub-line. It is 0
                                            // when none has been sent.
                                            var subItemInsertedQuantity = groupedDisplayItems
                                                .Where(lq => lq.DocumetItemId.Equals(subItem.Id))
                                                .Select(lq => lq.Total).DefaultIfEmpty(0).FirstOrDefault();

                                            Context.DisplayScreenOrderItems.Add(new DisplayScreenOrderItem
                                            {
                                                Id = Guid.NewGuid(),
                                                Code = $"#{salesOrder.Number}",
                                                Date = item.LastUpdated.Value,
                                                Comment = subItem.Description,
                                                DeliveryType = salesOrder.DeliveryType,
                                                ParentId = parentId,
                                                ComboParentId = subItem.ComboParentId,
                                                DocumentId = salesOrder.Id,
                                                DocumentItemId = subItem.Id,
                                                EmployeeId = salesOrder.EmployeeId.Value,
                                                ProductId = subItem.ProductId,
                                                TableId = salesOrder.TableId,
                                                Quantity = (subItem.Quantity - subItemInsertedQuantity) /
                                                           (item.Quantity - LastQuantity),
                                                UpdatedDate = DateTime.Now,
                                                PropotionQuantity = (subItem.Quantity - subItemInsertedQuantity) /
                                                                    (item.Quantity - LastQuantity),
                                                IsStaff = stafFlag,
                                                Status = DisplayScreenOrderItemStatus.None,
                                                SourceDeviceId = _posConfig.DeviceId,
                                                IndexNumber = subItem.IndexNumber,
                                            });
                                        });
                                }
                            }
                        }

                        else
                        {
                            // No display row exists yet, so the whole line is sent as one parent
                            // row. Each combo child gets subItem.Quantity / item.Quantity, for
                            // example a sub-line of 4 under a line of 2 gives 2 per unit.
                            var parentId = Guid.NewGuid();
                            var date = DateTime.Now;
                            Context.DisplayScreenOrderItems.Add(new DisplayScreenOrderItem
                            {
                                Id = parentId,
                                Code = $"#{salesOrder.Number}",
                                Date = item.LastUpdated.Value,
                                Comment = item.Description,
                                DeliveryType = salesOrder.DeliveryType,
                                ParentId = null,
                                ComboParentId = null,
                                DocumentId = salesOrder.Id,
                                DocumentItemId = item.Id,
                                EmployeeId = salesOrder.EmployeeId.Value,
                                ProductId = item.ProductId,
                                TableId = salesOrder.TableId,
                                Quantity = item.Quantity ,
                                UpdatedDate = date,
                                IsStaff = stafFlag,
                                Status = DisplayScreenOrderItemStatus.None,
                                SourceDeviceId = _posConfig.DeviceId,
                                IndexNumber = item.IndexNumber,
                            });
                            comboItems.Where(g => g.ComboParentId.Equals(item.Id)).ToList()
                                .ForEach(subItem =>
                                {

                                    Context.DisplayScreenOrderItems.Add(new DisplayScreenOrderItem
                                    {
                                        Id = Guid.NewGuid(),
                                        Code = $"#{salesOrder.Number}",
                                        Date = subItem.LastUpdated.Value,
                                        Comment = subItem.Description,
                                        DeliveryType = salesOrder.DeliveryType,
                                        ParentId = parentId,
                                        ComboParentId = subItem.ComboParentId,
                                        DocumentId = salesOrder.Id,
                                        DocumentItemId = subItem.Id,
                                        EmployeeId = salesOrder.EmployeeId.Value,
                                        ProductId = subItem.ProductId,
                                        TableId = salesOrder.TableId,
                                        Quantity = (subItem.Quantity ) / (item.Quantity),
                                        UpdatedDate = date,
                                        IsStaff = stafFlag,
                                        PropotionQuantity = (subItem.Quantity ) / (item.Quantity),
                                        Status = DisplayScreenOrderItemStatus.None,
                                        SourceDeviceId = _posConfig.DeviceId,
                                        IndexNumber = subItem.IndexNumber,
                                    });
                                });
                        }
                    });

                    //deleted items
                    Context.DisplayScreenOrderItems
                        .Where(g => g.DocumentId == salesOrder.Id && !insertItems.Select(gg => gg.Id)
                            .Contains(g.DocumentItemId))
                        .Delete();
                }

                else if (!updateJustSalesOrder)
                {
                    //delete all
                    Context.DisplayScreenOrderItems.Where(g => g.DocumentId.Equals(salesOrder.Id))
                       .Delete();
                }

                //update
                if (updateItems.Any())
                {
                    // UpdateRange marks every property as modified, so each listed line is written
                    // in full, whatever its current values.
                    Context.SalesOrderItems.AttachRange(updateItems);
                    Context.SalesOrderItems.UpdateRange(updateItems);
                }

                // The order header is always written in full, even when neither list has entries.
                Context.SalesOrders.Update(salesOrder);
                // One save persists the added lines, the display-row changes, the line updates and
                // the order together. The bulk deletes above have already run.
                Context.SaveChanges();
            }
            catch
            {
                throw;
            }

            // The lines are read back from the database through raw SQL, after the save, ordered
            // by IndexNumber.
            var result = GetOrderItemsRaw(salesOrder.Id);
            return result;
        }

        /// <summary>
        /// Returns the order's EmployeeId and the employee's Name, or null when the order does not
        /// exist.
        /// </summary>
        public Tuple<Guid?, string> GetEmployeeIdByOrder(Guid salesOrderId)
        {
            var result = Context.SalesOrders.Where(g => g.Id == salesOrderId)
                .Select(g => new
                {
                    g.EmployeeId,
                    Name = g.Employee.Name,
                })
                .FirstOrDefault();

            if (result != null)
                return Tuple.Create(result.EmployeeId, result.Name);
            return null;
        }

        public List<SalesOrderItemFetchModel> GetOrderItemsRaw(Guid documentId)
        {
            // Column aliases must match the SalesOrderItemFetchModel properties, because
            // FromSqlRaw maps the results by column name. The voucher join keeps only default
            // vouchers: a line with none gets null voucher columns, and a line with several
            // default vouchers appears once per voucher. {0} is sent as a database parameter.
            string sql = @"select d.""Id"" AS ""SalesOrderItemId"", d.""DocumentId"" AS ""SalesOrderId"", d.""IndexNumber"",P.""IsCombo"",P.""IsDynamicCombo"",P.""IsMultiCombo"", P.""CourseSpliter"", P.""Price"", P.""StaffPrice"", P.""VatId"", P.""DynamicQuantity"", P.""DynamicQuantityFlag"", d.""IsPrinted"",d.""LastQuantity"",d.""PricePerUnit"", d.""ProductId"", P.""Name"" AS ""ProductName"" , d.""Quantity"", V.""Level"" AS ""Vat"", d.""LastUpdated"", d.""LastUpdatedQuantity"", d.""Description"",d.""IsComboItem"", d.""ComboParentId"", d.""LastUpdated"" as ""ItemLastUpdated"", P.""Barcode"", P.""InnerCode"", d.""VoucherValue"", P.""HasVouchers"", d.""ReturnFlag"" as ""ItemReturnFlag"", d.""Damaged"",PV.""VoucherId"", PV.""Default"" as ""DefaultVoucher"", d.""HappyHourFlag"", P.""ProductType"", P.""PriceType"", d.""ScreenLastQuantity"", P.""ServiceFee"" as ""ProductServiceFee"", d.""ServiceFee"", pu.""Name"" as ""ProductUnit"", ""IntegrationData"", P.""Tag"" from ""DocumentItems"" d left join ""Products"" P on d.""ProductId"" = P.""Id"" left join ""ProductsVouchers"" PV on PV.""ProductId"" = P.""Id"" and PV.""Default""=true left join ""ProductUnits"" as pu on pu.""Id""=P.""UnitId"" left join ""Vats"" V on P.""VatId"" = V.""Id"" where d.""SalesOrderId""= {0} ORDER BY  d.""IndexNumber""";

            return Context.SalesOrderItemFetchModel.FromSqlRaw(sql, documentId).AsNoTracking().ToList();
        }

        public bool RequestedFromSameDevice(Guid SalesOrderItemId, bool isAdmin,string deviceId)
        {
            // Admins are always allowed.
            if (isAdmin) return isAdmin;
            
            // Finds the device of the order that owns the line.
            var result = Context.SalesOrders.Join(Context.SalesOrderItems, k => k.Id, soi => soi.DocumentId,
                    (k, soi) => new { k, soi }).Where(h => h.soi.Id == SalesOrderItemId).Select(h => h.k.DeviceId)
                .FirstOrDefault();
            // An unknown line, or an order with no device, counts as the same device. Otherwise
            // the ids must match exactly: an order from device "A" requested by "B" returns false.
            if (result == null || result == deviceId)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public List<ComboParentItemsFetchModel> GetOrderComboItemsRaw(Guid parentId)
        {
            // Direct combo children of one parent line, matched by ComboParentId, untracked. There
            // is no ORDER BY, so the database decides the row order.
            string sql = @"select d.""Id"", d.""DocumentId"", d.""PricePerUnit"", d.""ProductId"", d.""Quantity"", d.""Description"", d.""VatId"", d.""IsComboItem"", d.""ComboParentId"", P.""Name"",d.""LastUpdated"" as ""ItemLastUpdated"", d.""IsPrinted"", d.""IndexNumber"",d.""LastQuantity"", d.""LastUpdatedQuantity""  from ""DocumentItems"" d left join ""Products"" P on d.""ProductId"" = P.""Id"" where d.""ComboParentId""= {0} ";

            return Context.ComboParentItemsFetchModel.FromSqlRaw(sql, parentId).AsNoTracking().ToList();
        }

        public List<DoNotPrintProductIdsModel> GetDoNotPrintItems(Guid documentId)
        {
            // Product ids that appear as combo lines of the document and are the preselected
            // product of a ProductItems row flagged DoNotPrint. A product matched by several such
            // rows appears once per row.
            string sql = @"select P.""PreselectedProductId"" from ""DocumentItems"" d inner join ""ProductItems"" P on P.""PreselectedProductId"" = d.""ProductId"" where d.""DocumentId""= {0} and d.""IsComboItem""=true and ""DoNotPrint""=true ";

            return Context.DoNotPrintProductIdsModel.FromSqlRaw(sql, documentId).AsNoTracking().ToList();
        }


        public object AddPaymentHistory(PaymentHistory model)
        {
            // Upsert by Id. A new id adds the whole model, while an existing row has only its
            // Payload replaced and keeps its other columns.
            var exist = Context.PaymentHistory.FirstOrDefault(g => g.Id == model.Id);
            if (exist == null)
                Context.PaymentHistory.Add(model);
            else
            {
                exist.Payload = model.Payload;
                Context.PaymentHistory.Update(exist);
            }

            // Result is the number of rows SaveChanges wrote. This includes any other pending
            // changes on the shared context.
            return new
            {
                Result = Context.SaveChanges()
            };
        }

        public object GetOrderPaymentHistoryById(Guid documentId)
        {
            // A projection into an anonymous type, so nothing is tracked. A document with no
            // history gives an empty list.
            return Context.PaymentHistory.Where(g => g.DocumentId == documentId).Select(g => new
            {
                g.Id,
                g.DocumentId,
                g.Payload
            }).ToList();
        }
    
        /// <summary>
        /// Deletes one order line with its kitchen-display lines and keeps a record of it (order
        /// number, date and waiter, product, quantity, price, who deleted it and when) for the
        /// deleted-records report.
        /// </summary>
        public bool DeleteItem(Guid id, Guid currentEmployeeId)
        {
            // The owning order is loaded with the line so the audit record and the totals below
            // can use it. An unknown id throws.
            var item = Context.SalesOrderItems.Include(g => g.SalesOrder).FirstOrDefault(g => g.Id == id);
            if (item == null) throw new DralazaPosNotFoundException($"Entity {typeof(SalesOrderItem)} not found");

            // The audit entry is built while the line and order are still loaded and unchanged.
            Context.DocumentAudits.Add(AuditRepository.DeletedLine(item, item.SalesOrder, currentEmployeeId));
            // Only display rows whose DocumentItemId is this line are removed. These are its
            // parent rows, not the child rows of its combo sub-lines.
            Context.DisplayScreenOrderItems.RemoveRange(Context.DisplayScreenOrderItems.Where(g => g.DocumentItemId == id));
            Context.SalesOrderItems.Remove(item);
            // The order's totals follow its remaining lines, as CreateBulk computes them.
            if (item.SalesOrder != null)
            {
                // The remaining lines are read from the database, so this line is left out by id,
                // since its delete is not saved yet. Combo lines are left out too. Each remaining
                // line needs a product with a VAT, or the sum below fails.
                var rest = Context.SalesOrderItems.Include(g => g.Product).ThenInclude(p => p.Vat)
                    .Where(g => g.DocumentId == item.DocumentId && g.Id != id && !g.IsComboItem).ToList();
                // PricePerUnit times Quantity is taken as the VAT-inclusive amount. SubTotal
                // removes the VAT share using the VAT Level over 100, and VatAmount is the
                // remaining gross minus that SubTotal.
                item.SalesOrder.SubTotal = rest.Sum(g => g.PricePerUnit * g.Quantity / (1 + g.Product.Vat.Level / 100));
                item.SalesOrder.VatAmount = rest.Sum(g => g.PricePerUnit * g.Quantity) - item.SalesOrder.SubTotal;
            }
            // The audit, display-row removals, line removal and order totals are all written in
            // this one save. It returns true when any row changed.
            return Context.SaveChanges() > 0;
        }
}
}
