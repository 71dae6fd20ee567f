/*
 * Deletes a sales order through the repository. When the configured fiscal printer's type name
 * lowercases to "fature.al", it first cancels the order's invoice through the fiscal API and, if
 * printCoupon is set, prints a coupon on the non-fiscal printer. Any exception thrown in that
 * branch stops the method before the repository delete runs.
 */
using System;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Helpers;
using Dralaza.Pos.Services.Contracts;

namespace Dralaza.Pos.Services
{
    /// <summary>
    /// Single responsible for managing <see cref="SalesOrder"/>
    /// </summary>
    public partial class SalesOrderService : ISalesOrderService
    {
        #region Public Methods

        #region CRUD

        #region Delete

        /// <summary>
        /// Delete order By order id
        /// </summary>
        /// <param name="documentId"></param>
        /// <param name="deletedByEmployeeId"></param>
        /// <param name="tableId"></param>
        /// <param name="printCoupon"></param>
        public bool? DeleteOrder(Guid documentId, Guid deletedByEmployeeId, Guid? tableId, bool printCoupon)
        {
            // Loads the first configuration row with its printers, printer type and country
            // eagerly, because every later step reads these navigation properties.
            var config = _posConfigurationRepository.Search().Include(t => t.FiscalPrinter)
                .ThenInclude(g => g.FiscalPrinterType).Include(g => g.Country)
                .Include(g => g.NonFiscalInvoicePrinter).FirstOrDefault();
#pragma warning disable CS0618
            if (config.FiscalPrinter != null &&
                config.FiscalPrinter.FiscalPrinterType.NormalizedName.ToLower()
                    .Equals("fature.al"))
            {
                // The order details supply the employee whose API token authorises the
                // cancellation.
                var salesOrder = Details(documentId);


                var baseUrl = "https://fature.al/api/v1";

                // A non-empty DynamicPath replaces the default base URL.
                if (config.FiscalPrinter != null && !string.IsNullOrEmpty(config.FiscalPrinter.DynamicPath))
                    baseUrl = config.FiscalPrinter.DynamicPath;

                // The result is dynamic: status and message are read later. Cancellation runs even
                // when printCoupon is false, but its status is only checked inside the print
                // branch.
                dynamic result = ALFiscalAPI.Instance(_posConfig.version,_posConfig.writeLogs)
                    .CancelInvoice(baseUrl, salesOrder.Employee?.ApiToken, documentId);

                if (printCoupon)
                {
                    var items = _salesOrderItemService.Search(documentId);

                    // This token check runs after the cancel call has already been sent.
                    if (string.IsNullOrWhiteSpace(salesOrder.Employee.ApiToken))
                    {
                        throw new Exception("Punetori nuk eshte i lidhur me arke fiskale!");
                    }

                    // A false status throws, so the order is not deleted.
                    if (!(bool)result.status)
                    {
                        throw new Exception((string)result.message);
                    }

                    // Loads only the products referenced by the order's items, with the category
                    // data and category printers that printing reads.
                    var products = _productRepository.Search().AsNoTracking()
                        .Where(e => items.Select(k => k.ProductId).Contains(e.Id)).Include(e => e.Category)
                        .Include(k => k.Category.Parent)
                        .Include(g => g.Category.Children).Include(p => p.Category.ProductCategoryPrinters)
                        .ThenInclude(k => k.Printer).ToList();

                    var document = new System.Drawing.Printing.PrintDocument();
                    document.PrinterSettings.PrinterName = config.NonFiscalInvoicePrinter.Port;
                    // The page handler receives the cancellation result and the fiscal printer's
                    // port along with the order data.
                    document.PrintPage += (sender2, e2) =>
                    {
                        PrintFiscalInvoiceFatureAL(sender2, e2, salesOrder, config.NonFiscalInvoicePrinter, items, products,
                            config, result, config.FiscalPrinter.Port, true);
                    };
                    document.Print();
                }
            }
#pragma warning restore CS0618

            // Reached when the fiscal printer is of another type or when the fiscal branch throws
            // nothing.
            return _repository.DeleteOrder(documentId, deletedByEmployeeId, tableId);
        }

        #endregion

        #endregion

        #endregion
    }
}
