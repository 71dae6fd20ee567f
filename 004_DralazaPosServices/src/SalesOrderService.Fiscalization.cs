/*
 * Turns a stored sales order into a fiscal receipt. It picks a device routine from the country
 * code and the lower-cased fiscal printer type name in the first POS configuration. Fiscal and
 * FiscalCopy load that configuration, the order and its items, call at most one routine and then
 * record the issue through the repository. The Delio, AED and PF550 routines write command files
 * into a driver folder (C:\Delio\ or C:\Temp\ unless DynamicPath is set), and Delio and PF550 also
 * launch a driver program. GetTaxCode maps a VAT level to each device's tax code, and the other
 * helpers vet status changes or turn an order or GUID into numeric coupon data.
 */
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Fiscalization.Helpers;
using Dralaza.Pos.Fiscalization;
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Services.Contracts;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Drawing.Printing;
using System.Drawing.Text;
using SkiaSharp;
using ESCPOS_NET.Emitters;
using ESCPOS_NET.Utilities;
using ESCPOS_NET;

namespace Dralaza.Pos.Services
{
    public partial class SalesOrderService : ISalesOrderService
    {
        /// <summary>
        /// Acts as a transition table: Pending may move to Confirmed, Processing, Cancelled or
        /// Returned, Confirmed to Processing, Cancelled or Returned, Processing to Cancelled or
        /// Returned, and Returned only to Cancelled. Every other pair returns false, including
        /// staying on the same status (Pending to Pending) and any move out of Cancelled.
        /// </summary>
        public bool StatusDocumentUpdate(DocumentStatus old, DocumentStatus newStatus)
        {
            if (old == DocumentStatus.Pending && new List<DocumentStatus>() { DocumentStatus.Confirmed, DocumentStatus.Processing, DocumentStatus.Cancelled, DocumentStatus.Returned }.Contains(newStatus))
            {
                return true;
            }
            else if (old == DocumentStatus.Confirmed && new List<DocumentStatus>() { DocumentStatus.Processing, DocumentStatus.Cancelled, DocumentStatus.Returned }.Contains(newStatus))
                return true;
            else if (old == DocumentStatus.Processing && new List<DocumentStatus>() { DocumentStatus.Cancelled, DocumentStatus.Returned }.Contains(newStatus))
                return true;
            else if (old == DocumentStatus.Returned && new List<DocumentStatus>() { DocumentStatus.Cancelled }.Contains(newStatus))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Returns true exactly when the two flags differ, so false→true and true→false both count
        /// as a change, while true→true and false→false do not.
        /// </summary>
        public bool IssuedFiscal(bool old, bool newStatus)
        {
            if (old == false && newStatus == true || (old == true && newStatus == false))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Does nothing unless a configuration with a fiscal printer, a printer type and a country
        /// exists, and does nothing for an order already marked IssuedFiscal. It also does nothing
        /// when the country code or type name matches no branch, so the order stays unissued.
        /// </summary>
        public void Fiscal(Guid id)
        {
            PosConfiguration posConfiguration =  _posConfigurationRepository
                    .Search()
                    .Include(t => t.FiscalPrinter)
                    .ThenInclude(g => g.FiscalPrinterType)
                    .Include(g=> g.Country)
                    .Include(g=> g.NonFiscalInvoicePrinter)
                    .FirstOrDefault();

            if (posConfiguration != null &&
                posConfiguration.FiscalPrinter != null &&
                posConfiguration.FiscalPrinter.FiscalPrinterType != null)
            {
                if (posConfiguration.Country != null)
                {
                    SalesOrder salesOrder = Details(id);

                    if (!salesOrder.IssuedFiscal)
                    {
                        IEnumerable<SalesOrderItem> items = _salesOrderItemService.Search(salesOrder.Id);

                        // Type names are compared after ToLower, so a stored name such as "FP550H"
                        // still selects the first branch.
                        if (posConfiguration.Country.Code == "KS")
                        {

                            if (posConfiguration.FiscalPrinter.FiscalPrinterType.NormalizedName.ToLower().Equals("fp550h"))
                            {
                                // Result blocks until the asynchronous print finishes, and an
                                // exception from it arrives wrapped in an AggregateException
                                // before UpdateIssuedFiscal is reached.
                                salesOrder.FiscalId = PrintFiscalAsync(items.ToList(), salesOrder, posConfiguration).Result;
                                _repository.UpdateIssuedFiscal(salesOrder);
                            }
                            else if (posConfiguration.FiscalPrinter.FiscalPrinterType.NormalizedName.ToLower().Equals("delioprime"))
                            {
                                Delio(items.ToList(), salesOrder, posConfiguration);
                                _repository.UpdateIssuedFiscal(salesOrder);
                            }
                            else if (posConfiguration.FiscalPrinter.FiscalPrinterType.NormalizedName.ToLower().Equals("fp15"))
                            {
                                // Wait blocks this thread until the driver has answered, as for fp550h.
                                MakeFiscalReceiptForDeliveryPeople(items.ToList(), salesOrder, posConfiguration).Wait();
                                _repository.UpdateIssuedFiscal(salesOrder);
                            }
                        }
                        else if (posConfiguration.Country.Code == "AL")
                        {
                            // The optional QR order printout goes to the non-fiscal invoice
                            // printer's Port, which is used as the printer name. Any exception
                            // from it is caught and ignored, so the fiscal branches below still
                            // run.
                            try
                            {
                                if (_posConfig.printType2)
                                {
                                    var printDocument = new PrintDocument();
                                    printDocument.PrinterSettings.PrinterName = posConfiguration.NonFiscalInvoicePrinter.Port;
                                    printDocument.PrintPage += (sender2, e2) => PrintQROrder(sender2, e2, salesOrder);
                                    printDocument.Print();
                                }
                            }
                            catch
                            {

                            }
                            // These are separate ifs rather than else-ifs, but the three names
                            // differ, so at most one of them matches.
                            if (posConfiguration.FiscalPrinter.FiscalPrinterType.NormalizedName.ToLower().Equals("aed"))
                            {
                                AED(items.ToList(), salesOrder, posConfiguration);
                                _repository.UpdateIssuedFiscal(salesOrder);
                            }
                            if (posConfiguration.FiscalPrinter.FiscalPrinterType.NormalizedName.ToLower().Equals("bnt"))
                            {
                                BNT(items.ToList(), salesOrder, posConfiguration);
                                _repository.UpdateIssuedFiscal(salesOrder);
                            }
                            if (posConfiguration.FiscalPrinter.FiscalPrinterType.NormalizedName.ToLower().Equals("fature.al"))
                            {
                                salesOrder.FiscalId = FatureAL(items.ToList(), salesOrder, posConfiguration);
                                _repository.UpdateIssuedFiscal(salesOrder);
                            }
                        }
                        else if (posConfiguration.Country.Code == "MK")
                        {
                            if (posConfiguration.FiscalPrinter.FiscalPrinterType.NormalizedName.ToLower().Equals("pf550"))
                            {
                                PF550(items.ToList(), salesOrder, posConfiguration);
                                _repository.UpdateIssuedFiscal(salesOrder);
                            }
                        }
                        else if (posConfiguration.Country.Code == "ME")
                        {
                            if (posConfiguration.FiscalPrinter.FiscalPrinterType.NormalizedName.ToLower().Equals("mojafirma.me"))
                            {
                                salesOrder.FiscalId = MojaFirma(items.ToList(), salesOrder, posConfiguration);
                                _repository.UpdateIssuedFiscal(salesOrder);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Unlike Fiscal, this does not check IssuedFiscal and only handles the AL country with the
        /// fature.al type. The repository call receives only the order's Id.
        /// </summary>
        public void FiscalCopy(Guid id)
        {
            PosConfiguration posConfiguration = _posConfigurationRepository
                    .Search()
                    .Include(t => t.FiscalPrinter)
                    .ThenInclude(g => g.FiscalPrinterType)
                    .Include(g => g.Country)
                    .Include(g => g.NonFiscalInvoicePrinter)
                    .FirstOrDefault();

            if (posConfiguration != null &&
                posConfiguration.FiscalPrinter != null &&
                posConfiguration.FiscalPrinter.FiscalPrinterType != null)
            {
                if (posConfiguration.Country != null)
                {
                    SalesOrder salesOrder = Details(id);
                    IEnumerable<SalesOrderItem> items = _salesOrderItemService.Search(salesOrder.Id);

                    if (posConfiguration.Country.Code == "AL")
                    {
                        if (posConfiguration.FiscalPrinter.FiscalPrinterType.NormalizedName.ToLower().Equals("fature.al"))
                        {
                            salesOrder.FiscalId = FatureALCopy(items.ToList(), salesOrder, posConfiguration);
                            _repository.UpdateIssuedFiscalCopy(salesOrder.Id);
                        }
                    }

                }
            }
        }
        /// <summary>
        /// Throws DralazaPosBadRequestException when there are no items. DynamicPath is prefixed
        /// directly to file names, so it must end with a path separator.
        /// </summary>
        public void Delio(IEnumerable<SalesOrderItem> items, SalesOrder salesOrder, PosConfiguration configuration)
        {
            // One line per product: the OrderBy on a bool puts groups whose first item has a
            // non-negative Total first, then orders by the first item's Quantity, largest first.
            var itemss = items.GroupBy(g => g.ProductId)
                               .OrderBy(g => g.FirstOrDefault().Total < 0)
                               .ThenByDescending(g => g.FirstOrDefault().Quantity)
                               .ToList();

            if (!items.Any())
            {
                throw new DralazaPosBadRequestException("Sales Order does not contain any products");
            }
            string path = @"C:\Delio\";

            if (configuration.FiscalPrinter != null && !string.IsNullOrEmpty(configuration.FiscalPrinter.DynamicPath))
                path = configuration.FiscalPrinter.DynamicPath;

            // Creating and closing the writer leaves an empty Delete.txt, which Delio.exe finds
            // when it is run and awaited below, before Bill.txt is written.
            StreamWriter sw = new StreamWriter(path + @"Delete.txt");
            sw.Close();
            sw.Dispose();


            using (Process process = Process.Start(path + @"Delio.exe"))
            { process.WaitForExit(); }


            StreamWriter billsw = new StreamWriter(path + @"Bill.txt");

            double total = 0;

            foreach (var item in itemss)
            {
                Product product = _productService.Details(item.FirstOrDefault().ProductId);
                // The article number is the absolute value of the product Guid's hash code, so the
                // same product gives the same number within a run.
                int article = Math.Abs(product.Id.GetHashCode());
                // Fields are joined with ';' and the numbers use the current culture's formatting.
                // Example: a product of price 3 on two lines of quantity 1.5 and 0.5 gives a
                // quantity of 2 and a price of 3.
                string ss = "1;" +
                    article + ";" +
                   product.Name + ";" +
                   product.Name + ";" +
                   product.Name + ";" +
                   Math.Round(item.Select(k => k.Quantity).Sum(), 2) + ";" +
                   GetTaxCode(item.FirstOrDefault().Vat != null ? item.FirstOrDefault().Vat.Level : 0, "delioprime") + ";" +
                   Math.Round(item.FirstOrDefault().PricePerUnit, 2) + ";0;0";

                billsw.WriteLine(ss);
                // The running total uses the same rounded quantity and price as the bill line, so
                // the example above adds 2 × 3 = 6.
                total += Math.Round(item.Select(k => k.Quantity).Sum(), 2) * Math.Round(item.FirstOrDefault().PricePerUnit, 2);
            }

            // The closing line carries the rounded total followed by three zero fields.
            billsw.WriteLine(Math.Round(total, 2) + ";0;0;0");

            billsw.Close();
            billsw.Dispose();

            // This second start of Delio.exe is not awaited, so the method returns while the
            // driver reads Bill.txt.
            Process.Start(path + @"Delio.exe");
        }
        /// <summary>
        /// Only writes kuponi.txt and starts no process. The tax code comes from the product's own
        /// Vat, not from the item's Vat as in the other routines.
        /// </summary>
        public void AED(List<SalesOrderItem> items, SalesOrder salesOrder, PosConfiguration configuration)
        {

            // Items are grouped by a string of ProductId, SubTotal and VatAmount, so two lines of
            // the same product with different subtotals stay as separate SALE commands.
            var itemss = items.GroupBy(g => new { p = g.ProductId.ToString() + g.SubTotal.ToString() + g.VatAmount.ToString() }).OrderBy(g => g.FirstOrDefault().Total < 0).ThenByDescending(g => g.FirstOrDefault().Quantity).ToList();
            if (!items.Any())
            {
                throw new DralazaPosBadRequestException("Sales Order does not contain any products");
            }
            string path = @"C:\Temp\";

            if (configuration.FiscalPrinter != null && !string.IsNullOrEmpty(configuration.FiscalPrinter.DynamicPath))
                path = configuration.FiscalPrinter.DynamicPath;

            StreamWriter sw = new StreamWriter(path + @"kuponi.txt");
            sw.WriteLine("CLEAR");
            sw.WriteLine("CHIAVE REG");
            for (int i = 0; i < itemss.Count(); i++)
            {
                Product product = itemss[i].FirstOrDefault().Product;
                var item = itemss[i].FirstOrDefault();
                // QTY is the group's summed quantity, and PREZZO is the first item's unrounded
                // price written with ToString.
                sw.WriteLine("SALE DPT=" + GetTaxCode(product.Vat != null ? product.Vat.Level : 0, "aed") + ",QTY=" + itemss[i].Sum(k => k.Quantity) + ",PREZZO=" + item.PricePerUnit.ToString() + ",DES='" + product.Name + "'");

            }
            // The closing text shows the table number when the order has a table and otherwise
            // shows the order number. When FiscalOrderNumber is off, it shows a fixed greeting.
            if (configuration.FiscalOrderNumber)
            {
                if (salesOrder.Table != null)
                {
                    sw.Write("CORT R1='NR. JUAJ " + salesOrder.Table.Number + "'");
                }
                else
                {
                    sw.Write("CORT R1='NR.POROSISE " + salesOrder.Number + "'");
                }
            }
            else
            {
                sw.Write("CORT R1 = 'Ju Faleminderit!'");
            }
            // Write above leaves the line open, and this empty WriteLine ends it before the
            // closing command.
            sw.WriteLine("");
            sw.WriteLine("CHIU TEND=1");
            sw.Close();
            sw.Dispose();
        }
        /// <summary>
        /// Uses the same grouping and the same empty check as Delio, but writes ecrprint.in and
        /// then runs ecrprint.exe from the driver folder.
        /// </summary>
        private void PF550(List<SalesOrderItem> items, SalesOrder salesOrder, PosConfiguration configuration)
        {
            var itemss = items.GroupBy(g => g.ProductId)
                              .OrderBy(g => g.FirstOrDefault().Total < 0)
                              .ThenByDescending(g => g.FirstOrDefault().Quantity)
                              .ToList();

            if (!items.Any())
            {
                throw new DralazaPosBadRequestException("Sales Order does not contain any products");
            }
            string path = "C:\\Temp\\";

            if (configuration.FiscalPrinter != null && !string.IsNullOrEmpty(configuration.FiscalPrinter.DynamicPath))
                path = configuration.FiscalPrinter.DynamicPath;

            // The file is written in code page 1252, and passing false overwrites any earlier
            // ecrprint.in.
            StreamWriter sw = new StreamWriter(path + "ecrprint.in", false, System.Text.Encoding.GetEncoding(1252));
            sw.Flush();
            sw.WriteLine(" 01,0000,1");

            foreach (var item in itemss)
            {
                Product product = _productService.Details(item.FirstOrDefault().ProductId);
                // Example: a product "Bread" at VAT level 10, price 2.5 and a summed quantity of 3
                // gives "#1Bread", a tab, then "C2.50*3.000".
                sw.WriteLine("#1" + product.Name + "\t" + GetTaxCode(item.FirstOrDefault().Vat != null ? item.FirstOrDefault().Vat.Level : 0, "pf550") + Math.Round(item.FirstOrDefault().PricePerUnit, 2).ToString("0.00") + "*" + Math.Round(item.Select(k => k.Quantity).Sum(), 3).ToString("0.000"));

            }
            sw.WriteLine("&5\t");
            sw.WriteLine("%8");
            sw.Close();
            sw.Dispose();





            Process process = new Process();
            process.StartInfo.FileName = "cmd.exe";
            process.StartInfo.RedirectStandardInput = true;
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.CreateNoWindow = true;
            process.StartInfo.UseShellExecute = false;
            process.Start();

            // The driver is started from the folder the command file was written to, C:\Temp
            // unless DynamicPath sets another one.
            process.StandardInput.WriteLine("cd /d \"" + path + "\"");
            // start /b launches ecrprint.exe without waiting. Closing standard input then lets
            // cmd.exe exit, so WaitForExit below waits for cmd.exe, not for the driver.
            process.StandardInput.WriteLine("start /b cmd /c " + "ecrprint.exe");
            process.StandardInput.Flush();
            process.StandardInput.Close();
            process.WaitForExit();
            process.Dispose();
        }
        /// <summary>
        /// Levels are compared with exact double equality, and any level not listed falls to the
        /// last code of its type. For example, fp550h maps 18 to "5", 8 to "4" and anything else to
        /// "3", while aed yields "1" for every level.
        /// </summary>
        private string GetTaxCode(double tax, string type)
        {
            if (type == "fp550h")
            {

                if (tax == 18) return "5";
                else if (tax == 8) return "4";
                else return "3";
            }
            else if (type == "delioprime")
            {
                if (tax == 18) return "E";
                else if (tax == 8) return "D";
                else return "A";
            }
            else if (type == "aed")
            {
                if (tax == 20) return "1";
                else return "1";
            }
            else if (type == "pf550")
            {
                if (tax == 18) return "А";
                else if (tax == 10) return "C";
                else if (tax == 5) return "B";
                else return "D";

            }
            else if (type == "fp15")
            {
                if (tax == 18) return "E";
                else if (tax == 8) return "D";
                else return "C";
            }
            else if (type == "bnt")
            {
                if (tax == 20) return "1";
                else if (tax == 0) return "0";
                else return "C";
            }
            else
            {
                // An unrecognised type name returns this literal text instead of a code.
                return "NotSupportedTaxCode";
            }


        }

        /// <summary>
        /// Gives a decimal string between 0 and 2^128−1 (at most 39 digits), and distinct GUIDs
        /// give distinct strings because the byte mapping is one-to-one.
        /// </summary>
        public string ConvertGuidToUniqueNumber(Guid guid)
        {
            // Get bytes of guid
            byte[] guidBytes = guid.ToByteArray();
            // BigInteger reads the array as little-endian two's complement, so the appended zero
            // high byte keeps the value non-negative even when the GUID's last byte is 0x80 or
            // above.
            Array.Resize(ref guidBytes, guidBytes.Length + 1);

            //Convert bytes to BigInteger
            BigInteger guidBigInteger = new BigInteger(guidBytes);
            return guidBigInteger.ToString();

        }
        /// <summary>
        /// Date.Value throws InvalidOperationException when the order has no date. OperatorId is
        /// null when there is no Employee, and ReferenceNo is always 0.
        /// </summary>
        public PosCoupon BuildCoupon(SalesOrder obj)
        {
            PosCoupon posCoupon = new()
            {
                CouponId = Helper.ToLong(obj.Id),
                OperatorId = obj.Employee?.Name.ToUpper(),
                ReferenceNo = 0,
                VerificationNo = new DateTimeOffset(obj.Date.Value).ToUnixTimeMilliseconds().ToString(),
                Time = new DateTimeOffset(obj.Date.Value).ToUnixTimeMilliseconds(),
                Total = (long)Helper.ToInt(obj.Total),
                TotalTax = (long)Helper.ToInt(obj.VatAmount.Value),
                TotalNoTax = (long)Helper.ToInt(obj.SubTotal.Value),
            };

            return posCoupon;
        }

    }
}
