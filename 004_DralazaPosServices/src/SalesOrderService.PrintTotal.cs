/*
 * Prints one combined total receipt for one or more sales orders, to the non-fiscal invoice
 * printer and to every general printer of type "total". For several orders it first marks them as
 * issued together, then keeps only the ids that have a payment whose method is not
 * OSTALO_BEZGOTOVINSKO. It then loads the first order's header and payment, the items of all kept
 * orders with their products and multi-combo components, and the POS configuration. Do-not-print
 * items are removed, and the page is drawn by a Swiss or a default renderer chosen by the country
 * code.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Services.Contracts;

namespace Dralaza.Pos.Services
{
    public partial class SalesOrderService : ISalesOrderService
    {
        public bool PrintTotal(List<Guid> salesOrderIds)
        {
            try
            {
                var ids = salesOrderIds;

                // The issued update and the payment filter run only for more than one order; a
                // single id is used as passed.
                if (salesOrderIds.Count > 1)
                {
                    _repository.UpdateIssuedTotalOrdersInvoice(salesOrderIds);

                    // Ids now come from payment rows, so an order with several matching payments
                    // appears more than once.
                    ids = _paymentRepository.Search().AsNoTracking().Where(e => salesOrderIds.Contains(e.DocumentId.Value) && e.PaymentMethod != PaymentMethod.OSTALO_BEZGOTOVINSKO).Select(e => e.DocumentId.Value).ToList();
                }

                var printTotal = true;
                // Table, employee, delivery client and payment come only from the first id, while
                // the items below are gathered across all ids.
                var salesOrder = _repository.Details(ids.FirstOrDefault(), query => query.AsNoTracking()
                    .Include(t => t.Table).AsNoTracking()
                    .Include(g => g.Employee).AsNoTracking()
                    .Include(t => t.DeliveryClient).AsNoTracking()
                    );
                salesOrder.Payment = _paymentRepository.Search().AsNoTracking().FirstOrDefault(p => p.DocumentId == salesOrder.Id);
                var items = _salesOrderItemService.SearchAllMultipleOrders(ids).OrderBy(o=>o.Product.Order).ToList();
                // Only top-level items, whose ComboParentId is null or empty, are used to look up
                // compound product components.
                var productIds = items.Where(g => g.ComboParentId.IsNullOrEmpty()).Select(k => (Guid?)k.ProductId).ToList();

                //Get All Compound Products
                var allCompoundProducts = _productItemRepository.Search().AsNoTracking().Where(e => productIds.Contains(e.ProductId)).Include(g => g.Product).Include(k => k.ParentProduct).ToList();


                var products = _productRepository.Search().AsNoTracking().Where(e => items.Select(k => k.ProductId).Contains(e.Id)).Include(e=>e.Category)
                    .Include(k => k.Category.Parent).Include(g => g.Category.Children).Include(p => p.Category.ProductCategoryPrinters).ThenInclude(k=>k.Printer).ToList();

                // This check runs after the item and product queries. The exception it throws is
                // caught below and becomes a false result.
                if (!items.Any())
                {
                    throw new DralazaPosBadRequestException("Sales Order does not contain any products");
                }

                var configuration = _posConfigurationRepository.Search(p =>
                    p.AsNoTracking().Include(t => t.NonFiscalInvoicePrinter).AsNoTracking()
                        .Include(g => g.Bank).AsNoTracking().Include(g => g.ComboPrinter).AsNoTracking()
                        .Include(g => g.Country).AsNoTracking()
                ).FirstOrDefault();

                // Do-not-print entries are read for the first order only. Their
                // PreselectedProductId is matched against each item's ProductId.
                var doNotPrintProducts = _salesOrderItemService.GetDoNotPrintItems(salesOrder.Id);
                var doNotPrintProductsIds = doNotPrintProducts.Select(k=>(Guid?)k.PreselectedProductId).ToList();

                if (configuration != null && configuration.NonFiscalInvoicePrinter != null)
                {
                    var document = new PrintDocument();
                    document.PrinterSettings.PrinterName = configuration.NonFiscalInvoicePrinter.Port;

                    var itemsAll = items.Where(g => !doNotPrintProductsIds.Contains(g.ProductId)).ToList();

                    // These are the same item objects that the print handlers capture, so the
                    // handlers see LastQuantity already at 0.
                    itemsAll.ForEach(g => g.LastQuantity = 0);
                    if (itemsAll.Any())
                    {
                        // A country code of "CH" selects the Swiss renderer. Any other code uses
                        // the default page renderer.
                        if (configuration.Country.Code == "CH")
                        {
                            // Only compound products whose parent is a multi-combo are passed. The
                            // trailing arguments are identical in both branches.
                            document.PrintPage += (sender2, e2) => printDocument_DeliveryCouponSwiss(sender2, e2,
                                salesOrder,
                                configuration.NonFiscalInvoicePrinter,
                                itemsAll,
                                products, false, allCompoundProducts.Where(p => p.ParentProduct.IsMultiCombo).ToList(), configuration, printTotal, true, false, 0f, false, 0d);
                        }
                        else
                        {
                            document.PrintPage += (sender2, e2) => printDocument_PrintPage(sender2, e2,
                                salesOrder,
                                configuration.NonFiscalInvoicePrinter,
                                itemsAll,
                                products, false, allCompoundProducts.Where(p => p.ParentProduct.IsMultiCombo).ToList(), configuration, printTotal, true, false, 0f, false, 0d);
                        }

                        // A copy count of zero or less still prints once; for example, a count of
                        // 3 prints three times.
                        if (configuration.NumberCopiesDelivery > 0)
                        {
                            for (var i = 0; i < configuration.NumberCopiesDelivery; i++)
                            {
                                document.Print();
                            }
                        }
                        else
                        {
                            document.Print();
                        }

                        // Each "total" printer, matched case-insensitively, prints one copy with
                        // the default renderer even for CH. The 200 bottom margin is in hundredths
                        // of an inch.
                        _generalPrinterService.Search().Where(g => g.Type.ToLower().Equals("total")).ToList().
                            ForEach(printer =>
                            {
                                var d = new PrintDocument();
                                d.PrinterSettings.PrinterName = printer.Printer.Port;
                                d.DefaultPageSettings.Margins.Bottom = 200;
                                d.PrintPage += (sender2, e2) => printDocument_PrintPage(sender2, e2, salesOrder,
                                    printer.Printer, itemsAll, products, false, allCompoundProducts.Where(p => p.ParentProduct.IsMultiCombo).ToList(), configuration, printTotal, true, false, 0f, false, 0d);

                                d.Print();
                            });
                    }
                }

                // True is also returned when no non-fiscal printer is configured or every item was
                // filtered out, even though nothing was printed.
                return true;
            }
            catch (Exception e)
            {
                // Any exception, including the empty-order case, ends as false, and the exception
                // details are not passed on.
                return false;
            }
        }
    }
}
