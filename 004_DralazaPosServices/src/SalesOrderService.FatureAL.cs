/*
 * Registers a sales order as an invoice with the fature.al fiscal service, then prints a receipt
 * for it. FatureAL groups the order's priced items into invoice lines and builds the client block
 * from the order's invoice client. It sends both in one anonymous object to ALFiscalAPI, along
 * with the employee's API token. A false status stops the method with the service's message. On
 * success, the ordered products are loaded with their category printers and a PrintDocument passes
 * the service result to PrintFiscalInvoiceFatureAL.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Linq;
using System.Net.Http.Headers;
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Framework.Helpers;
using Dralaza.Pos.Services.Contracts;

namespace Dralaza.Pos.Services
{
    public partial class SalesOrderService : ISalesOrderService
    {
        /// <summary>
        /// Returns the id member of the service response. Throws before any call to the service
        /// when the item list is empty or the employee has no API token, and throws after the call
        /// when the response status is false.
        /// </summary>
        public string FatureAL(List<SalesOrderItem> items, SalesOrder salesOrder, PosConfiguration configuration)
        {
            DateTime currentDate = DateTime.Now;
            // Items with a zero or negative unit price are dropped. Items share a group only when
            // product id, subtotal and VAT amount match as one concatenated string. Groups whose
            // first item has a non-negative total sort first, because false orders before true,
            // and larger quantities come next.
            var validItems = items.Where(e => e.PricePerUnit > 0)
                                  .GroupBy(g => g.ProductId.ToString() + g.SubTotal.ToString() + g.VatAmount.ToString())
                                  .OrderBy(g => g.FirstOrDefault().Total < 0)
                                  .ThenByDescending(g => g.FirstOrDefault().Quantity)
                                  .ToList();
            // This check reads the unfiltered list, so an order whose items all have zero prices
            // passes it and yields no invoice lines.
            if (!items.Any())
            {
                throw new DralazaPosBadRequestException("Porosia nuk permban produkte!");
            }

            // Stays a blank client when the order names none; KLIENTI then tells the two cases
            // apart by comparing Id with Guid.Empty.
            InvoiceClient invoiceClient = new InvoiceClient();

            if (salesOrder.InvoiceClientId.IsNotNull())
            {
                invoiceClient = _invoiceClientService.GetInvoiceClientById(salesOrder.InvoiceClientId.Value);
            }


            #region Fatura ne AL


            #region Payment method
            ///0.gotovina
            ///1.VIRMAN
            ///2.KARTICA

            //types of payment, const only for this call

            var ID_DOKUMENTI = salesOrder.Id.ToString();
            // Only PaymentCard maps to CARD; every other payment method is sent as BANKNOTE.
            var DOK_PAGESA = salesOrder.Payment.PaymentMethod == PaymentMethod.PaymentCard ? "CARD" : "BANKNOTE";
            // "D" + 2.ToString() is the format "D2", so each part is zero-padded: month 3 and
            // minute 7 become 03 and 07, giving yyyy-MM-dd HH:mm:ss.
            var DATA_DOK = $"{currentDate.Year}-{currentDate.Month.ToString("D" + 2.ToString())}-{currentDate.Day.ToString("D" + 2.ToString())} {currentDate.Hour.ToString("D" + 2.ToString())}:{currentDate.Minute.ToString("D" + 2.ToString())}:{currentDate.Second.ToString("D" + 2.ToString())}";
            // Built from the same currentDate, so the payment due time always equals the document
            // time.
            var AFATI_PAGESES = $"{currentDate.Year}-{currentDate.Month.ToString("D" + 2.ToString())}-{currentDate.Day.ToString("D" + 2.ToString())} {currentDate.Hour.ToString("D" + 2.ToString())}:{currentDate.Minute.ToString("D" + 2.ToString())}:{currentDate.Second.ToString("D" + 2.ToString())}";
            // DERGUAR and ANULUAR stay false, ARSYE_KTHIMI null and TVSH_PER_KTHIMI empty for
            // every invoice this method sends.
            var DERGUAR = false;
            var LLOJI_DOK_SHITJE = "ALL";
            int? ARSYE_KTHIMI = null;
            var TVSH_PER_KTHIMI = "";
            var ANULUAR = false;
            // One entry per group: name, code and unit price come from the group's first item,
            // while quantity and the pre-discount line value are summed over the group. The unit
            // price carries the voucher discount, so it is divided back out, as for mojafirma.me.
            var QMIMORE = validItems.Select(it => new
                                                            {
                                                                SasiaArtikullit = it.FirstOrDefault().Product.Name,
                                                                KodiArtikullit = it.FirstOrDefault().Product.Code,
                                                                Sasia = it.Sum(k => k.Quantity),
                                                                NjesiaMatese = "cope",
                                                                CmimiPaTVSHBrenda = it.FirstOrDefault().PricePerUnit,
                                                                CmimiPaTVSHPaZbritje = it.Sum(k => (k.VoucherValue != null ? k.PricePerUnit / (1 - k.VoucherValue.Value / 100) : k.PricePerUnit) * k.Quantity),
                                                                KodiTVSH = it.First().Vat != null ? it.FirstOrDefault().Product.Vat.Level : 0,
                                                                KodiFTVSH = it.FirstOrDefault().Product.IsExcludedVAT && !String.IsNullOrWhiteSpace(it.FirstOrDefault().Product.ExcludedVATCode) ? it.FirstOrDefault().Product.ExcludedVATCode : ""
                                                            })
                                                           .ToArray();
            #region Invoice client

            // For a blank client every field except SHTETI is an empty string; SHTETI is always
            // ALB.
            var KLIENTI = new
                                    {
                                        EMRI = invoiceClient.Id != Guid.Empty ? invoiceClient.Name : "",
                                        ADRESA = invoiceClient.Id != Guid.Empty ? invoiceClient.Address : "",
                                        NUIS = new
                                                         {
                                                             Type = invoiceClient.Id != Guid.Empty ? "NUIS" : "",
                                                             Nr = invoiceClient.Id != Guid.Empty ? invoiceClient.FiscalNumber : ""
                                                         },
                                        QYTETI = invoiceClient.Id != Guid.Empty ? invoiceClient.City : "",
                                        SHTETI = "ALB"
                                    };
            #endregion

            // These member names are the keys of the object given to CreateInvoice; KLIENTI takes
            // its name from the variable.
            dynamic invoice = new
                                            {
                                                IDDOKUMENTI = ID_DOKUMENTI,
                                                DOKPAGESA = DOK_PAGESA,
                                                DATADOK = DATA_DOK,
                                                AFATIPAGESES = AFATI_PAGESES,
                                                DERGUAR = DERGUAR,
                                                LLOJIDOKSHITJES = LLOJI_DOK_SHITJE,
                                                ARSYEKTHIMI = ARSYE_KTHIMI,
                                                TVSHPERKTHIMI = TVSH_PER_KTHIMI,
                                                ANULUAR = ANULUAR,
                                                QMIMORE = QMIMORE,
                                                KLIENTI

                                            };
            #endregion

            #endregion
            // Default endpoint, replaced by the fiscal printer's DynamicPath when a fiscal printer
            // is configured and that path is non-empty.
            string FiscalAddress = "https://fature.al/api/v1";
            if (configuration.FiscalPrinter != null && !string.IsNullOrEmpty(configuration.FiscalPrinter.DynamicPath)) FiscalAddress = configuration.FiscalPrinter.DynamicPath;
            if (String.IsNullOrWhiteSpace(salesOrder.Employee.ApiToken))
            {
                throw new Exception("Punetori nuk eshte i lidhur me arke fiskale!");
            }
            // The response is dynamic: status is cast to bool, message to string, and id is
            // returned. A response without these members therefore fails at runtime binding rather
            // than at compile time.
            dynamic result = ALFiscalAPI.Instance(version:_posConfig.version, writeLogs:_posConfig.writeLogs).CreateInvoice(FiscalAddress, salesOrder.Employee?.ApiToken, invoice);
            if (!(bool)result.status)
            {
                throw new Exception((string)result.message);
            }
            // Loaded without tracking, together with each category's parent, children and
            // printers, for use by the print callback. Every product in items is matched,
            // including those left out of the invoice lines.
            List<Product> products = _productRepository.Search()
                                                        .AsNoTracking()
                                                        .Where(e => items.Select(k => k.ProductId).Contains(e.Id))
                                                        .Include(e => e.Category)
                                                                .ThenInclude(k => k.Parent)
                                                        .Include(g => g.Category.Children)
                                                        .Include(p=>p.Category.ProductCategoryPrinters)
                                                                .ThenInclude(k=>k.Printer)
                                                        .ToList();

            #region Print Fiscal Invoice
            // Printing starts only after the service has accepted the invoice, so a printer error
            // here throws even though the invoice is already registered, and no id is returned.
            var pd = new PrintDocument();
            pd.PrinterSettings.PrinterName = configuration.NonFiscalInvoicePrinter.Port;
            // The handler receives the order, the products, the service result and the fiscal
            // printer port; pd.Print raises PrintPage, which runs it.
            pd.PrintPage += (sender2, e2) => PrintFiscalInvoiceFatureAL(sender2, e2, salesOrder, configuration.NonFiscalInvoicePrinter, items, products, configuration, result, configuration.FiscalPrinter.Port);

            pd.Print();
            #endregion
            return result.id;
        }
    }
}
