/*
 * Holds two ways of sending a sales order to fiscal output, plus a small delivery-type mapper.
 * FatureALCopy asks a fiscal API for a copy of an invoice that already exists, then prints it on
 * the non-fiscal invoice printer together with product data loaded from the repository. BNT groups
 * the order lines and writes them as H, P, S and T records to a text file in a configured folder.
 * Both methods check that the order has items, and both let the fiscal printer's DynamicPath
 * replace their default target when it is set.
 */
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Helpers;
using Dralaza.Pos.Services.Contracts;
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Linq;

namespace Dralaza.Pos.Services
{
    public partial class SalesOrderService : ISalesOrderService
    {
        public string FatureALCopy(List<SalesOrderItem> items, SalesOrder salesOrder, PosConfiguration configuration)
        {
            // Line items that share product id, subtotal and VAT amount fall into one group,
            // because the key joins those three values into a string. OrderBy on a bool puts
            // groups whose first total is not negative (false) before negative ones; within each
            // part, larger first quantities come first.
            DateTime s = DateTime.Now;
            var groupedItems = items.Where(e => e.PricePerUnit > 0).GroupBy(g => g.ProductId.ToString() + g.SubTotal + g.VatAmount).OrderBy(g => g.FirstOrDefault().Total < 0).ThenByDescending(g => g.FirstOrDefault().Quantity).ToList();

            if (!items.Any())
            {
                throw new DralazaPosBadRequestException("Porosia nuk permban produkte!");
            }

            string url = "https://fature.al/api/v1";
            if (configuration.FiscalPrinter != null && !string.IsNullOrEmpty(configuration.FiscalPrinter.DynamicPath))
                url = configuration.FiscalPrinter.DynamicPath;


            // The employee's API token is required because it is the credential passed in the copy
            // request.
            if (string.IsNullOrWhiteSpace(salesOrder.Employee.ApiToken))
            {
                throw new Exception($"Punetori nuk eshte i lidhur me arke fiskale!");
            }
            // The result is dynamic, so status, message and id are read by name at run time; the
            // request is keyed by the order Id.
            dynamic result = ALFiscalAPI.Instance(_posConfig.version, _posConfig.writeLogs).CreateCopyOfInvoice(url, salesOrder.Employee?.ApiToken, salesOrder.Id);

            if (!(bool)result.status)
            {
                throw new Exception((string)result.message);
            }

            // Only products whose Id appears among the order items are loaded, untracked, along
            // with their category's parent, children and printer assignments, which the print
            // handler receives.
            List<Product> products = _productRepository.Search(null).AsNoTracking().Where(e => items.Select(k => k.ProductId).Contains(e.Id)).Include(e => e.Category).Include(k => k.Category.Parent)
                .Include(g=>g.Category.Children).Include(p => p.Category.ProductCategoryPrinters).ThenInclude(k => k.Printer).ToList();

            PrintDocument printDocument = new PrintDocument();
            printDocument.PrinterSettings.PrinterName = configuration.NonFiscalInvoicePrinter.Port;
            // Print() raises this PrintPage handler, which draws the invoice using the API result
            // and the loaded products.
            printDocument.PrintPage += (sender2, e2) =>
            {
                PrintFiscalInvoiceFatureAL(sender2, e2, salesOrder, configuration.NonFiscalInvoicePrinter, items, products, configuration, result, configuration.FiscalPrinter.Port, false, true);
            };
            printDocument.Print();

            // The id returned by the fiscal API is what the caller gets back.
            return result.id;
        }

        public void BNT(List<SalesOrderItem> items, SalesOrder salesOrder, PosConfiguration configuration)
        {
            var foundName = false;
            // Grouping and ordering use the same key and sort as FatureALCopy, so S records come
            // out with non-negative totals first.
            var groupedItems = items.GroupBy(g => g.ProductId.ToString() + g.SubTotal + g.VatAmount).OrderBy(g => g.FirstOrDefault().Total < 0).ThenByDescending(g => g.FirstOrDefault().Quantity).ToList();

            if (!items.Any())
            {
                throw new DralazaPosBadRequestException("Sales Order does not contain any products");
            }

            string url = "C:\\Temp\\";
            if (configuration.FiscalPrinter != null && !string.IsNullOrEmpty(configuration.FiscalPrinter.DynamicPath))
                url = configuration.FiscalPrinter.DynamicPath;

            // The writer is created lazily, so no file is written when no group has a positive
            // price.
            StreamWriter myStream = null;

            for (int i = 0; i < groupedItems.Count(); i++)
            {
                Product product = groupedItems[i].FirstOrDefault().Product;

                // This flags prices under 1 with more than three digits once separators are
                // removed. For example, 0.125 becomes "0125" (four digits), so it is flagged,
                // while 0.5 becomes "05" and is not.
                bool isFirstItemTopTen = groupedItems[i].First().PricePerUnit < 1 && groupedItems[i].First().PricePerUnit.ToString().Replace(".", "").Replace(",", "").Length > 3;
                // For a flagged group the total is sent as one unit. A price of 0.125 with
                // quantities summing to 3 becomes price 0.375 and quantity 1.
                double pricePerUnit = isFirstItemTopTen ? groupedItems[i].First().PricePerUnit * groupedItems[i].Select(k => k.Quantity).Sum() : groupedItems[i].First().PricePerUnit;
                double quantity = isFirstItemTopTen ? 1 : groupedItems[i].Select(k => k.Quantity).Sum();

                // The code joins the product code, the first line's quantity times price with
                // separators removed, a tax code and, when flagged, the digits of the combined
                // price. For example, code A1 with 2 × 1.5 starts "A13".
                string productCode = product.Code + (groupedItems[i].First().Quantity * groupedItems[i].First().PricePerUnit).ToString().Replace(",", "").Replace(".", "") +
                    GetTaxCode(groupedItems[i].First().Vat != null ? groupedItems[i].First().Vat.Level : 0, "fp550h") + (isFirstItemTopTen ? pricePerUnit.ToString().Replace(",", "").Replace(".", "") : "");
                string productName = product.Name + " " + (isFirstItemTopTen ? groupedItems[i].Select(k => k.Quantity).Sum().ToString() + " " + product.Unit?.Name : "");

                if (pricePerUnit > 0)
                {
                    if (myStream == null)
                    {
                        myStream = new StreamWriter(url + "skedari.txt");
                        myStream.WriteLine("H,1,______,_,__;");
                        if (configuration.FiscalOrderNumber)
                        {
                            if (salesOrder.Table != null)
                            {
                                myStream.WriteLine("P,1,______,_,__; NR. JUAJ " + salesOrder.Table.Number);
                            }
                            else
                            {
                                myStream.WriteLine("P,1,______,_,__; NR.POROSISE " + salesOrder.Number);
                            }
                        }
                        else
                        {
                            myStream.WriteLine("P,1,______,_,__; Ju Faleminderit!");
                        }
                    }
                    foundName = true;
                    string mm = GetTaxCode(groupedItems[i].First().Vat != null ? groupedItems[i].First().Vat.Level : 0, "bnt");
                    // The S record number is i + 1, so groups skipped for a zero or negative price
                    // leave gaps in the numbering.
                    myStream.WriteLine("S," + (i + 1) + ",______,_,__;" +
                        productName + ";" +
                        pricePerUnit + ";" +
                        quantity + ";" +
                        mm + ";" +
                        "1;" +
                        mm + ";" +
                        "0;" +
                        productCode + ";");
                }
            }
            // The trailer is written, and the file closed, only if at least one S record was
            // written.
            if (foundName)
            {
                myStream.WriteLine("T,1,______,_,__;");
                myStream.Close();
                myStream.Dispose();
            }
        }

        /// <summary>
        /// Local, Delivery and Drive map to single letters; any other value gives an empty string.
        /// </summary>
        private string GetDeliveryType(DeliveryType deliveryType)
        {
            if (deliveryType == DeliveryType.Local)
            {
                return "K";
            }
            else if (deliveryType == DeliveryType.Delivery)
            {
                return "D";
            }
            else if (deliveryType == DeliveryType.Drive)
            {
                return "M";
            }
            else return "";
        }
    }
}
