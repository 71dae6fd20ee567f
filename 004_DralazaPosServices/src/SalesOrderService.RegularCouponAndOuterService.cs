/*
 * Prints customer receipts and service slips with System.Drawing printing. PrintRegularCoupon
 * loads the order, its first payment, the invoice client, the items (of one order or of several
 * paid orders), their products with category printers, and the POS configuration. It then renders
 * them through printDocument_FiscalCoupon on the configured regular-invoice printer.
 * PrintOuterServiceData builds one PrintDocument per ServicePrintData and draws it in
 * print_OuterServiceData. For fiscal printers that method lays text and a QR code top-down, and
 * for QR-code label printers it draws centred content in a coordinate system rotated by 180
 * degrees. StatusChanged writes printer status flags to the console.
 */
using Net.Codecrete.QrCodeGenerator;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Services.Contracts;
using System.Drawing;
using System.Drawing.Printing;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dralaza.Pos.Services
{
    public partial class SalesOrderService : ISalesOrderService
    {
        public void PrintRegularCoupon(Guid id, InvoiceClient invoiceClient, List<Guid> multipleOrdersIds, bool multipleOrders = false)
        {


            // Collects the document ids of payments for the given orders whose method is not
            // NonCash. A document with several such payments appears once per payment, since the
            // list is not made distinct. The list is also handed to the page handler in the
            // single-order case.
            var soIds = _paymentRepository.Search().AsNoTracking().Where(e => multipleOrdersIds.Contains((Guid)e.DocumentId) && (e.PaymentMethod != PaymentMethod.NonCash)).Select(e => (Guid)e.DocumentId).ToList();

            // Runs before the order is read, so the details loaded next are read after this
            // update.
            _repository.updateRegularInvoiceNumber(id);

            var salesOrder = _repository.Details(id, query => query.Include(t => t.Table).AsNoTracking().Include(g => g.Employee).AsNoTracking().Include(t => t.DeliveryClient).AsNoTracking());
            // Takes the first payment recorded for this order, or null if there is none.
            var payment = _paymentRepository.Search().AsNoTracking().Where(p => p.DocumentId == id).AsNoTracking().FirstOrDefault();

            // An invoice client stored for the order replaces the one passed in; the argument is
            // used only when the lookup returns null.
            var NoInvoiceClient = _invoiceClientService.GetInvoiceClientByOrderId(id);
            if (NoInvoiceClient != null)
            {
                invoiceClient = NoInvoiceClient;
            }

            List<SalesOrderItem> items = new();

            // A single order prints its own items, while multiple mode prints the items of every
            // order in soIds. Both orderings are by Product.Order.
            if (!multipleOrders)
            {
                items = _salesOrderItemService.SearchAll(salesOrder.Id).OrderBy(o => o.Product.Order).ToList();
            }
            else
            {
                items = _salesOrderItemService.SearchAllMultipleOrders(soIds).OrderBy(o => o.Product.Order).ToList();
            }

            // The cast to Guid? lets Contains be compared against the ParentProductId column in
            // the query below.
            var ids = items.Select(k => (System.Guid?)k.ProductId).ToList();
            
            var InnerItemsList = _productItemRepository.Search().AsNoTracking().Where(e => ids.Contains(e.ParentProductId)).Include(g => g.Product).ToList();

            // Products are loaded with category, parent and child categories, VAT and category
            // printers for use by the page handler.
            var products = _productRepository.Search().Where(e => items.Select(k => k.ProductId).Contains(e.Id)).Include(e => e.Category).Include(k => k.Category.Parent).Include(v => v.Vat).AsNoTracking().Include(g => g.Category.Children).Include(p => p.Category.ProductCategoryPrinters).ThenInclude(k => k.Printer).AsNoTracking().ToList();

            if (items.Any())
            {
                var lista = products.Where(k => k.Category.ProductCategoryPrinters != null).Select(k => new { k.Category.ProductCategoryPrinters }).SelectMany(x => x.ProductCategoryPrinters).Select(g => g.Printer).Distinct().ToList();

                var config = _posConfigurationRepository.Search(p => p.Include(t => t.RegularInvoicePrinter).AsNoTracking().Include(g => g.Bank).AsNoTracking().Include(c => c.Country).AsNoTracking()).FirstOrDefault();

                try
                {
                    if (config.RegularInvoicePrinter != null)
                    {
                        PrintDocument printDocument = new PrintDocument();
                        printDocument.PrinterSettings.PrinterName = config.RegularInvoicePrinter.Port;
                        // The handler runs on every PrintPage event, and each run receives a fresh
                        // copy of the item list.
                        printDocument.PrintPage += (sender, e) => printDocument_FiscalCoupon(sender, e, invoiceClient, salesOrder, config.RegularInvoicePrinter.Id, items.ToList(), products, config, soIds, payment, multipleOrders);
                        // Each Print call raises PrintPage again, so two copies are printed.
                        printDocument.Print();
                        printDocument.Print();

                    }


                }
                catch (Exception)
                {

                }




            }
        }
        public void PrintOuterServiceData(List<ServicePrintData> printItems)
        {
            if (printItems.Any())
            {
                try
                {
                    foreach (var item in printItems)
                    {
                        PrintDocument printDocument = new PrintDocument();
                        printDocument.PrinterSettings.PrinterName = item.PrinterPort;
                        if (item.Type == ServiceType.QrCodePrinter)
                        {
                            // PaperSize takes hundredths of an inch, so 314 × 118 is about 79.8 ×
                            // 30.0 mm, matching the label name.
                            int width = (int)314;
                            int height = (int)118;
                            printDocument.DefaultPageSettings.PaperSize = new PaperSize("Label80x30", width, height);
                            printDocument.DefaultPageSettings.Landscape = true;
                        }
                        // The lambda captures the current foreach item, so each document renders
                        // its own entry.
                        printDocument.PrintPage += (sender, e) => print_OuterServiceData(sender, e, item);
                        printDocument.Print();
                    }
                }
                catch
                {

                }
            }
        }
        private void print_OuterServiceData(object sender, PrintPageEventArgs e, ServicePrintData item)
        {
            if (item.Type == ServiceType.FiscalPrinter)
            {
                var startX = 0;

                Font drawFont = new Font("Rubik", 9);
                Font drawFontBold = new Font("Rubik", 9, FontStyle.Bold);
                float fontHeight = 50;
                // Vertical cursor starts at 95 (45 plus the 50 reserved as font height).
                float YPosition = 45 + fontHeight;


                startX = 5;

                if (!string.IsNullOrWhiteSpace(item.PrintText))
                {
                    // Turns literal backslash-n sequences in the stored text into real line breaks
                    // before wrapping.
                    item.PrintText = item.PrintText.Replace("\\n", Environment.NewLine);
                    List<String> lines = GetSubstrings(item.PrintText, 250, e.Graphics, drawFontBold);
                    YPosition += 10;
                    foreach (string writeLine in lines)
                    {
                        e.Graphics.DrawString(writeLine, drawFontBold, Brushes.Black, startX, YPosition);
                        // Moves down 15 units for every line break inside the piece; a piece
                        // spanning two lines advances 30. Splitting on "\n" also catches "\r\n"
                        // breaks.
                        YPosition += writeLine.Split("\n").Length * 15;
                    }
                }

                if (!string.IsNullOrWhiteSpace(item.QRText))
                {
                    QrCode qr = QrCode.EncodeText(item.QRText, QrCode.Ecc.High);
                    YPosition += 10;
                    // Module size 5 with no border, drawn 90 units from the left edge below the
                    // text.
                    e.Graphics.DrawImage(qr.ToBitmap(5, 0), new Point(startX + 85, (int)YPosition));
                }
            }
            else if (item.Type == ServiceType.QrCodePrinter)
            {
                // Pomjeramo koordinatni sistem da prati rotaciju
                e.Graphics.TranslateTransform(e.PageBounds.Width, e.PageBounds.Height);
                // After moving the origin to the bottom-right corner and rotating 180 degrees,
                // (0,0) is that corner and growing y moves up the physical page, so everything
                // prints upside down.
                e.Graphics.RotateTransform(180f);

                float width = e.PageBounds.Width;
                // Vertical cursor for the rotated layout, starting 115 units from the rotated
                // origin.
                float height = 115f;

                StringFormat centerFormat = new StringFormat
                {
                    Alignment = StringAlignment.Center,
                    LineAlignment = StringAlignment.Near
                };

                Font bigFont = new Font("Arial", 22f, FontStyle.Bold);
                Font mediumFont = new Font("Arial", 12f, FontStyle.Regular);
                Font smallFont = new Font("Arial", 11f, FontStyle.Bold);
                Font verySmallFont = new Font("Arial", 8f);

                // PrintText is read as up to three semicolon-separated fields (title; subtitle;
                // sentence), and missing fields print as empty strings.
                var data = item.PrintText.Split(';');
                string first = data.Length != 0 ? data[0] : "";
                string second = data.Length > 1 ? data[1] : "";
                string third = data.Length > 2 ? data[2] : "";

                e.Graphics.DrawString(first, bigFont, Brushes.Black, new RectangleF(0, height, width, 35f), centerFormat);
                height += 32f;

                e.Graphics.DrawString(second, mediumFont, Brushes.Black, new RectangleF(0, height, width, 20f), centerFormat);
                height += 24f;

                // Wrap recenica u linije
                string[] wordsArray = third.Split(' ');
                List<string> lines = new List<string>();
                string line = "";
                foreach (string word in wordsArray)
                {
                    // Wraps when the current line plus the next word exceeds 10 characters,
                    // counting the trailing space. Example: "SCAN AND WIN TODAY" gives "SCAN AND"
                    // and "WIN TODAY". A first word longer than 10 adds an empty line before
                    // itself.
                    if ((line + word).Length > 10)
                    {
                        lines.Add(line.Trim());
                        line = "";
                    }
                    line += word + " ";
                }
                if (!string.IsNullOrWhiteSpace(line))
                {
                    lines.Add(line.Trim());
                }

                // Stvarna visina smallFont-a
                SizeF sizeSmall = e.Graphics.MeasureString("Test", smallFont);
                // Line height comes from measuring sample text in smallFont, and the step adds 1
                // percent spacing.
                float dynamicLineHeight = sizeSmall.Height;
                float lineStep = dynamicLineHeight * 1.01f;

                foreach (var writeLine in lines)
                {
                    e.Graphics.DrawString(writeLine, smallFont, Brushes.Black, new RectangleF(0, height, width, dynamicLineHeight), centerFormat);
                    height += lineStep;
                }

                height += 8f;

                // QR kod
                if (!string.IsNullOrWhiteSpace(item.QRText))
                {
                    // Medium error correction at module size 2 keeps the code small enough for the
                    // label.
                    QrCode qr = QrCode.EncodeText(item.QRText, QrCode.Ecc.Medium);

                    using (Bitmap bitmap = qr.ToBitmap(2, 0))
                    {
                        // Centriramo QR kod
                        float qrX = (width - bitmap.Width) / 2f;
                        e.Graphics.DrawImage(bitmap, qrX, height);
                        height += bitmap.Height + 6;
                    }
                }

                e.Graphics.DrawString("SCAN 2 WIN", verySmallFont, Brushes.Black, new RectangleF(0, height, width, 12), centerFormat);
            }

            // Each document is always a single page.
            e.HasMorePages = false;
        }
        private void StatusChanged(object sender, EventArgs ps)
        {
            // The cast throws if the event is raised with any other EventArgs type.
            var printerStatusEventArgs = (ESCPOS_NET.PrinterStatusEventArgs)ps;

            Console.WriteLine($"Status: {printerStatusEventArgs.IsPrinterOnline}");
            Console.WriteLine($"Has Paper? {printerStatusEventArgs.IsPaperOut}");
            Console.WriteLine($"Paper Running Low? {printerStatusEventArgs.IsPaperLow}");
            Console.WriteLine($"Cash Drawer Open? {printerStatusEventArgs.IsCashDrawerOpen}");
            Console.WriteLine($"Cover Open? {printerStatusEventArgs.IsCoverOpen}");
        }
    }
}
