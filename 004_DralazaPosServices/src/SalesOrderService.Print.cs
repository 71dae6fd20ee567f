/*
 * Prints the kitchen and counter tickets for a sales order's new or changed quantities, then marks
 * those quantities as printed. It loads the order, its items and their products, and works out
 * each category's printers. A non-fiscal printer named in the POS configuration, plus every
 * "general" printer, gets one ticket of all changed items. Each category printer then gets only
 * the items routed to it, built from several groups: combo items, their children, ordinary items
 * merged by product, and optional course splitters. Only when every category printer succeeds does
 * the order's last-printed quantities get updated, with several retries.
 */
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using ESCPOS_NET.Emitters;
using SkiaSharp;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Services.Contracts;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using Dralaza.Pos.Services.Helpers;
using System.Net.Sockets;
using System.Text.Json;
using System;
using System.Drawing.Text;
using ESCPOS_NET;

namespace Dralaza.Pos.Services
{
    public partial class SalesOrderService : ISalesOrderService
    {
        /// <summary>
        /// Returns true when there was nothing to print, or when printing succeeded and
        /// UpdateLastQuantity reported success; returns false otherwise. Whatever is passed as
        /// printTotal, the value used for printing is false.
        /// </summary>
        public bool Print(Guid id, bool printTotal = false, DeliveryType deliverytype = DeliveryType.Table, bool isStaff = false)
        {
            try
            {
                printTotal = false;
                // The order and its table, employee and delivery client are loaded untracked, so
                // the DeliveryType change below is not saved by this method.
                var order = _repository.Details(id, query => query.AsNoTracking().Include(t => t.Table).AsNoTracking().Include(g => g.Employee).AsNoTracking().Include(t => t.DeliveryClient));
                // Only switches the order to Delivery; any other deliverytype leaves the loaded
                // value as it is.
                if(deliverytype == DeliveryType.Delivery)
                {
                    order.DeliveryType = DeliveryType.Delivery;
                }
                // Items are sorted by their product's Order value, and every ticket lists them in
                // that order.
                var items = _salesOrderItemService.SearchAll(order.Id).OrderBy(o => o.Product.Order).ToList();
                // Product ids of top-level items only, those with no combo parent; used to load
                // their component product items.
                var ids = items.Where(g => g.ComboParentId.IsNullOrEmpty()).Select(k => k.ProductId).ToList();
                var allCompoundProducts = _productItemRepository.Search().AsNoTracking().Where(e => ids.Contains(e.ProductId.Value)).Include(g => g.Product).Include(k => k.ParentProduct).AsNoTracking().ToList();
                // Loads the product of every item, including combo children, with its category and
                // the category's printer routes.
                var products =  _productRepository.Search().AsNoTracking().Where(e => items.Select(k => k.ProductId).Contains(e.Id))
                    .Include(e => e.Category)
                    .Include(k => k.Category.Parent)
                    .Include(g => g.Category.Children)
                    .Include(p => p.Category.ProductCategoryPrinters)
                    .ThenInclude(k => k.Printer).ToList();

                // An order with no items prints nothing and skips the last-quantity update.
                if (!items.Any())
                    return true;

                // Distinct printers across all routed categories; grouping by Id keeps the first
                // instance, so a printer shared by two categories gets one ticket.
                var printers = products
                .Where(k => k.Category.ProductCategoryPrinters != null)
                .Select(k => new { CategoryPrinters = k.Category.ProductCategoryPrinters })
                .SelectMany(x => x.CategoryPrinters)
                .Select(g => g.Printer)
                .GroupBy(elem => elem.Id)
                .Select(group => group.First())
                .ToList();
                // Only the first configuration row is used, and it may be null.
                var configuration = _posConfigurationRepository.Search(p => p.Include(t => t.NonFiscalPrinter).Include(g => g.Country).Include(k => k.ComboPrinter).Include(g => g.Bank)).FirstOrDefault();
                // Items that are a single (non-multi) combo or a child of one.
                var comboItems = items.Where(g => ((g.ComboParentId.HasValue && g.ComboParent.Product.IsCombo && !g.ComboParent.Product.IsMultiCombo) || (g.Product.IsCombo && !g.Product.IsMultiCombo))).ToList();
                var comboItemsIds = items.Where(g => comboItems.Select(k => (Guid?)k.ProductId).Contains(g.ComboParentId) || comboItems.Select(k => (Guid?)k.ProductId).Contains((Guid?)g.ProductId))
                                .Select(g => g.ProductId).ToList();
                // Matched against ProductId in the filters below, so these products are left off
                // every ticket.
                var doNotPrintIds = _salesOrderItemService.GetDoNotPrintItems(id).Select(k => k.PreselectedProductId).ToList();
                // Multi-combo items and their children, minus do-not-print products.
                var comboItemsMulti = items.Where(g => !doNotPrintIds.Contains(g.ProductId) && ((g.ComboParentId.HasValue && g.ComboParent.Product.IsCombo && g.ComboParent.Product.IsMultiCombo) || (g.Product.IsCombo && g.Product.IsMultiCombo))).ToList();
                // Product ids of those multi-combo items plus items whose ComboParentId equals one
                // of their product ids.
                var productIdsMulti = items.Where(g => comboItemsMulti.Select(k => (Guid?)k.ProductId).Contains(g.ComboParentId) || comboItemsMulti.Select(k => (Guid?)k.ProductId).Contains((Guid?)g.ProductId))
                                .Select(g => g.ProductId).ToList();
                // These are order-item ids, not product ids, for dynamic combos that are not
                // multi-combos.
                var orderItemIdsCombo = items.Where(g => g.Product.IsCombo && g.Product.IsDynamicCombo && !g.Product.IsMultiCombo).Select(g => (Guid?)g.Id).ToList();
                // The summary ticket is printed only when a non-fiscal printer is configured.
                if (configuration != null && configuration.NonFiscalPrinter != null)
                {
                    System.Drawing.Printing.PrintDocument cp = new System.Drawing.Printing.PrintDocument();
                    cp.PrinterSettings.PrinterName = configuration.NonFiscalPrinter.Port;
                    // Margins are in hundredths of an inch, so this leaves two inches at the
                    // bottom.
                    cp.DefaultPageSettings.Margins.Bottom = 200;
                    // Only lines whose quantity changed since the last print; for example Quantity
                    // 3 with LastQuantity 1 is included, 2 and 2 is not.
                    var itemsAll = items.Where(k => k.Quantity != k.LastQuantity && !doNotPrintIds.Contains(k.ProductId)).ToList();
                    if (itemsAll.Any())
                    {
                        // Unlike the category tickets, this one receives only the compound
                        // products whose parent is a multi-combo.
                        cp.PrintPage += (sender, e) => printDocument_PrintPage(sender, e, order, configuration.NonFiscalPrinter, itemsAll, products, false, allCompoundProducts.Where(p => p.ParentProduct.IsMultiCombo).ToList(), configuration, printTotal, true, isStaff);
                        cp.Print();
                        // Printers whose type is "general", compared case-insensitively, each get
                        // the same ticket, but only inside this non-fiscal branch.
                        _generalPrinterService.Search().Where(g => g.Type.ToLower().Equals("general")).ToList().ForEach(printer =>
                        {
                            System.Drawing.Printing.PrintDocument pk = new System.Drawing.Printing.PrintDocument();
                            pk.PrinterSettings.PrinterName = printer.Printer.Port;
                            pk.PrintPage += (sender, e) => printDocument_PrintPage(sender, e, order, printer.Printer, itemsAll, products, false, allCompoundProducts.Where(p => p.ParentProduct.IsMultiCombo).ToList(), configuration, printTotal, true, isStaff);
                            pk.Print();
                        });
                    }
                }
                List<Guid> orderItemIdsMulti = new List<Guid>();
                // Multi-combo selection runs only when some item is a child of a multi-combo;
                // otherwise orderItemIdsMulti stays empty.
                if (items.Any(g => g.ComboParentId.HasValue && g.ComboParent.Product.IsCombo && g.ComboParent.Product.IsMultiCombo))
                {
                    //Skip combo already printed
                    var comboAlreadyPrinted = items.Where(g => g.ComboParent == null && g.Quantity.Equals(g.LastQuantity)).Select(g => g.Id).ToList();
                    //Skip items not ordered yet
                    var comboItemsMulti1 = items.Where(k => (k.ComboParentId.IsNullOrEmpty() ? k.Quantity != k.LastQuantity : !comboAlreadyPrinted.Contains(k.ComboParentId.Value)) && productIdsMulti.Contains(k.ProductId)).ToList();
                    // Order-item ids of multi-combo lines to print: top-level lines with a changed
                    // quantity, and children whose parent is not in comboAlreadyPrinted.
                    orderItemIdsMulti = comboItemsMulti1.Select(g => g.Id).ToList();

                }
                // Set from inside the per-printer lambda, so a failure on any printer is still
                // seen after the loop.
                var hasError = false;
                printers.ForEach(printer =>
                {
                    try
                    {
                        var filteredItems = new List<SalesOrderItem>();
                        // Combo lines for this printer, grouped by order-item Id so duplicate rows
                        // have their quantities summed and descriptions joined by line breaks. A
                        // line is kept only if its quantity changed and its product's category
                        // routes to this printer.
                        var combos = items.Where(g => orderItemIdsMulti.Contains(g.Id) || orderItemIdsCombo.Contains(g.Id)).GroupBy(g => g.Id).Select(g => new SalesOrderItem()
                        {
                            Id = g.FirstOrDefault().Id,
                            ComboParent = g.FirstOrDefault().ComboParent,
                            ComboParentId = g.FirstOrDefault().ComboParentId,
                            ProductId = g.FirstOrDefault().ProductId,
                            IsComboItem = g.FirstOrDefault().IsComboItem,
                            PricePerUnit = g.FirstOrDefault().PricePerUnit,
                            LastQuantity = g.Sum(k => k.LastQuantity),
                            Quantity = g.Sum(k => k.Quantity),
                            Description = g.Any(k => k.Description != null) ? string.Join(Environment.NewLine, g.Where(k => k.Description != null).Select(k => k.Description)) : "",
                            Product = g.FirstOrDefault().Product
                        }).Where(salesOrderItem => salesOrderItem.LastQuantity != salesOrderItem.Quantity && products
                        .Count(product => product.Category.ProductCategoryPrinters.Select(pcp => pcp.Printer.Id).ToList().Contains(printer.Id) && salesOrderItem.ProductId == product.Id) > 0)
                        .Where(g => !(g.LastQuantity == g.Quantity)).ToList();
                        filteredItems.AddRange(combos.ToList());
                        //Get halfCombo items
                        var halfComboIds = filteredItems.Select(g => g.Id);
                        // Children of the combos kept above, matched by ComboParentId against the
                        // combo line's Id. These children are not filtered by printer or quantity,
                        // so they follow their parent onto its printer.
                        var halfCombo = items.Where(soi => !halfComboIds.Contains(soi.Id)).Where(g => !doNotPrintIds.Contains(g.ProductId) && combos.Select(gg => gg.Id).Contains(g.ComboParentId.HasValue ? g.ComboParentId.Value : Guid.Empty)).GroupBy(g => g.Id)
                        .Select(g => new SalesOrderItem()
                        {
                            Id = g.FirstOrDefault().Id,
                            ComboParent = g.FirstOrDefault().ComboParent,
                            ComboParentId = g.FirstOrDefault().ComboParentId,
                            ProductId = g.FirstOrDefault().ProductId,
                            IsComboItem = g.FirstOrDefault().IsComboItem,
                            PricePerUnit = g.FirstOrDefault().PricePerUnit,
                            LastQuantity = g.Sum(k => k.LastQuantity),
                            Quantity = g.Sum(k => k.Quantity),
                            Description = g.Any(k => k.Description != null) ? string.Join(Environment.NewLine, g.Where(k => k.Description != null).Select(k => k.Description)) : "",
                            Product = g.FirstOrDefault().Product
                        });
                        filteredItems.AddRange(halfCombo.ToList());
                        //Get alot of items easy
                        var allComboIds = filteredItems.Select(g => g.Id);
                        // Ordinary lines: not combos, not course splitters, not do-not-print, and,
                        // in effect, not in orderItemIdsMulti. They are grouped by ProductId, so
                        // lines of 2 (last 0) and 1 (last 1) of one product become Quantity 3 with
                        // LastQuantity 1. The merged item has no Id.
                        var allItems = items.Where(soi => !allComboIds.Contains(soi.Id)).ToList().Where(g => !doNotPrintIds.Contains(g.ProductId) && !g.Product.IsCombo && !(g.Product.CourseSpliter.HasValue && g.Product.CourseSpliter.Value) ? (!orderItemIdsMulti.Contains(g.Id) || orderItemIdsCombo.Contains(g.ComboParentId) && g.IsComboItem && !orderItemIdsMulti.Contains(g.Id)) : false).GroupBy(g => g.ProductId)
                        .Select(g => new SalesOrderItem()
                        {
                            ComboParent = g.FirstOrDefault().ComboParent,
                            ProductId = g.FirstOrDefault().ProductId,
                            IsComboItem = g.FirstOrDefault().IsComboItem,
                            PricePerUnit = g.FirstOrDefault().PricePerUnit,
                            LastQuantity = g.Sum(k => k.LastQuantity),
                            Quantity = g.Sum(k => k.Quantity),
                            Description = g.Any(k => k.Description != null) ? string.Join(Environment.NewLine, g.Where(k => k.Description != null).Select(k => k.Description)) : "",
                            Product = g.FirstOrDefault().Product,
                            IndexNumber = g.FirstOrDefault().IndexNumber
                        }).Where(salesOrderItem => salesOrderItem.LastQuantity != salesOrderItem.Quantity && products
                        .Count(product => product.Category.ProductCategoryPrinters.Select(pcp => pcp.Printer.Id).ToList().Contains(printer.Id) && salesOrderItem.ProductId == product.Id) > 0)
                        .Where(g => !(g.LastQuantity == g.Quantity)).ToList();
                        filteredItems.AddRange(allItems);
                        // When the configuration enables course splitters, each such line is added
                        // on its own, unmerged and with an empty description, under the same
                        // routing and changed-quantity rules.
                        if (configuration.CourseSpliters)
                        {
                            var courseSpliter = items.Where(soi => !allComboIds.Contains(soi.Id)).ToList().Where(g => !doNotPrintIds.Contains(g.ProductId) && !g.Product.IsCombo && (g.Product.CourseSpliter.HasValue && g.Product.CourseSpliter.Value) ? (!orderItemIdsMulti.Contains(g.Id) || orderItemIdsCombo.Contains(g.ComboParentId) && g.IsComboItem && !orderItemIdsMulti.Contains(g.Id)) : false).Select(g => new SalesOrderItem()
                            {
                                ComboParent = g.ComboParent,
                                ProductId = g.ProductId,
                                IsComboItem = g.IsComboItem,
                                PricePerUnit = g.PricePerUnit,
                                LastQuantity = g.LastQuantity,
                                Quantity = g.Quantity,
                                Description = "",
                                Product = g.Product,
                                IndexNumber = g.IndexNumber
                            }).Where(salesOrderItem => salesOrderItem.LastQuantity != salesOrderItem.Quantity && products
                            .Count(product => product.Category.ProductCategoryPrinters.Select(pcp => pcp.Printer.Id).ToList().Contains(printer.Id) && salesOrderItem.ProductId == product.Id) > 0)
                            .Where(g => !(g.LastQuantity == g.Quantity)).ToList();
                            filteredItems.AddRange(courseSpliter);
                        }
                        if (filteredItems.Count() > 0)
                        {
                            // Depending on printOneByOne, a printer gets either one ticket for all
                            // its items or one ticket per unit.
                            if (!_posConfig.printOneByOne)
                            {
                                PrintDocument printDoc = new PrintDocument();
                                printDoc.PrinterSettings.PrinterName = printer.Port;
                                printDoc.PrintPage += (sender, e) => printDocument_PrintPage(sender, e, order, printer, filteredItems, products, false, allCompoundProducts, configuration, printTotal, true, isStaff);
                                printDoc.Print();
                            }
                            else
                            {
                                foreach(var item in filteredItems)
                                {
                                    // Prints Quantity minus LastQuantity tickets; 3 and 1 gives
                                    // two, and a reduced quantity gives none.
                                    for(var qty = 0; qty < item.Quantity - item.LastQuantity; qty++)
                                    {
                                        PrintDocument printDoc = new PrintDocument();
                                        printDoc.PrinterSettings.PrinterName = printer.Port;
                                        var singleItem = new List<SalesOrderItem>()
                                        {
                                            GeneralHelper.Clone(item)
                                        };
                                        // The single ticket shows one unit as new, whatever the
                                        // line's totals are.
                                        singleItem.FirstOrDefault().LastQuantity = 0;
                                        singleItem.FirstOrDefault().Quantity = 1;
                                        singleItem.FirstOrDefault().LastUpdatedQuantity = 0;
                                        printDoc.PrintPage += (sender, e) => printDocument_PrintPage(sender, e, order, printer, singleItem, products, false, allCompoundProducts, configuration, printTotal, true, isStaff);
                                        printDoc.Print();
                                    }
                                }
                            }
                        }

                    }
                    catch
                    {
                        // A failure on one printer is recorded but does not stop the other
                        // printers; the order then reports false and keeps its quantities unprinted.
                        hasError = true;
                    }
                });
                // Returning here skips UpdateLastQuantity, so the next call recomputes the changes
                // and prints them again on all printers, including those that already succeeded.
                if (hasError)
                {
                    return false;
                }

                // Up to six attempts are made. Each attempt runs only while the previous ones
                // returned false or threw, and exceptions are swallowed.
                var result = false;
                try
                {
                    result = _salesOrderItemService.UpdateLastQuantity(id);
                }
                catch
                {

                }
                if (!result)
                {
                    //Try again
                    try
                    {
                        result = _salesOrderItemService.UpdateLastQuantity(id);
                    }
                    catch
                    {

                    }
                }
                if (!result)
                {
                    //Try again
                    try
                    {
                        result = _salesOrderItemService.UpdateLastQuantity(id);
                    }
                    catch
                    {

                    }
                }
                if (!result)
                {
                    //Try again
                    try
                    {
                        result = _salesOrderItemService.UpdateLastQuantity(id);
                    }
                    catch
                    {

                    }
                }
                if (!result)
                {
                    //Try again
                    try
                    {
                        result = _salesOrderItemService.UpdateLastQuantity(id);
                    }
                    catch
                    {

                    }
                }
                if (!result)
                {
                    //Try again
                    try
                    {
                        result = _salesOrderItemService.UpdateLastQuantity(id);
                    }
                    catch
                    {

                    }
                }
                // True only if one of the update attempts reported success; otherwise the printed
                // quantities stay unmarked.
                return result;
            }
            catch
            {
                // Any exception outside the per-printer block, such as during loading or
                // non-fiscal printing, gives false without updating quantities.
                return false;
            }
        }
    }
}
