/*
 * Draws two single-page receipts onto a print page with GDI+, working as the body of a
 * PrintPageEventArgs handler on the partial SalesOrderService. The fiscal invoice method reads the
 * fiscalization response in result (data.invoice) and the semicolon-separated APIData string. It
 * then draws, top to bottom, the store header, invoice and operator details, the optional client
 * block, grouped item rows with a running voucher discount, totals, fiscal codes and a
 * verification QR. The QR order method draws a logo column beside a centred column with the
 * prefixed order number and a tracking QR. Both rely on class state (_posConfig,
 * _invoiceClientService, GetSubstrings) and both set HasMorePages to false.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using Newtonsoft.Json.Linq;
using Net.Codecrete.QrCodeGenerator;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Services.Contracts;

namespace Dralaza.Pos.Services
{
    public partial class SalesOrderService : ISalesOrderService
    {
        private void PrintFiscalInvoiceFatureAL(object sender, PrintPageEventArgs e, SalesOrder salesOrder, Printer printer, IEnumerable<SalesOrderItem> items, IEnumerable<Product> products, PosConfiguration configuration, dynamic result, string APIData, bool cancelFiscal = false, bool isCopy = false, float offset = 0, bool HasMorePages = false, double TotalSum = 0)
        {
            Font regularFont = new Font("Rubik", 8f, FontStyle.Regular, GraphicsUnit.Point);
            Font addressFont = new Font("Rubik", 9f, _posConfig.printRegular ? FontStyle.Regular : FontStyle.Italic, GraphicsUnit.Point);
            Font headerFont = new Font("Rubik", 9f, FontStyle.Bold, GraphicsUnit.Point);
            // When a fiscal invoice is cancelled, sign is -1. That negates every printed row total
            // and summary amount, so a cancellation prints as negative values.
            int sign = (cancelFiscal ? (-1) : 1);
            float headerY = 5f;
            offset = 75f + headerY;
            float marginLeft = 5f;
            float lineRight = 280f;
            int padWidth = 80;
            float lineHeight = 25f;
            e.Graphics.DrawString((configuration.Name != null) ? configuration.Name : "", new Font("Rubik", 20f, FontStyle.Regular, GraphicsUnit.Point), Brushes.Black, marginLeft - 5f, headerY);
            headerY += 35f;
            e.Graphics.DrawString((configuration.Address != null) ? configuration.Address : "", regularFont, Brushes.Black, marginLeft, headerY);
            // Each string that GetSubstrings returns can span several lines. The loop below
            // advances by 17 for every '\n' segment in each piece.
            List<string> addressLines = GetSubstrings(configuration.Address, 350, e.Graphics, addressFont);
            float addressY = headerY;
            foreach (string addressLine in addressLines)
            {
                e.Graphics.DrawString(addressLine, regularFont, Brushes.LightGray, marginLeft, addressY);
                addressY += (float)(addressLine.Split('\n').Length * (lineHeight - 8f));
            }
            headerY += 35f;
            e.Graphics.DrawLine(Pens.Black, marginLeft, offset - 10f, lineRight, offset - 10f);
            headerY += 25f;
            e.Graphics.DrawString("Fature tatimore", new Font("Rubik", 12f, FontStyle.Regular, GraphicsUnit.Point), Brushes.Black, marginLeft + 70f, headerY - 20f);
            headerY += 15f;
            // APIData must hold at least three ';'-separated parts. Index 1 is printed as the
            // operator code and index 2 as the business unit, and fewer parts throw
            // IndexOutOfRangeException.
            string[] apiParts = APIData.Split(';');
            string operatorCode = apiParts[1];
            string businessUnit = apiParts[2];
            // result is dynamic, so it must expose GetValue("data") returning a JObject with an
            // "invoice" object. The printed invoice fields and the QR URL are read from that
            // object.
            JObject data = (JObject)result.GetValue("data");
            JObject invoice = (JObject)data["invoice"];
            string fiscalizedAt = (string)invoice["fiscalizedAt"];
            string verifyUrl = (string)invoice["verifyURL"];
            string fic = (string)invoice["fic"];
            string iic = (string)invoice["iic"];
            string number = (string)invoice["number"];
            e.Graphics.DrawString("NIPT: " + configuration.FiscalNumber, regularFont, Brushes.Black, marginLeft, headerY);
            headerY += 15f;
            e.Graphics.DrawString("Data/Ora: " + fiscalizedAt, regularFont, Brushes.Black, marginLeft, headerY);
            headerY += 15f;
            e.Graphics.DrawString("Fatura Nr: " + number, regularFont, Brushes.Black, marginLeft, headerY);
            headerY += 15f;
            e.Graphics.DrawString("Kodi i operatorit: " + operatorCode, regularFont, Brushes.Black, marginLeft, headerY);
            headerY += 15f;
            e.Graphics.DrawString("Njesia e biznesit: " + businessUnit, regularFont, Brushes.Black, marginLeft, headerY);
            headerY += 15f;
            e.Graphics.DrawString("Menyra e pageses: " + ((salesOrder.Payment.PaymentMethod == PaymentMethod.Card) ? "Karta debiti dhe krediti" : "Para ne dore"), regularFont, Brushes.Black, marginLeft, headerY);
            headerY += 15f;
            // The client block prints only when the order has an invoice client id and the lookup
            // returns an InvoiceClient. The block adds 60 to headerY: 15 before the block and 15
            // after each of its three lines.
            if (salesOrder.InvoiceClientId.IsNotNull() && _invoiceClientService.GetInvoiceClientById(salesOrder.InvoiceClientId.Value) is InvoiceClient invoiceClient)
            {
                headerY += 15f;
                e.Graphics.DrawString("Emri i klienti: " + invoiceClient.Name, regularFont, Brushes.Black, marginLeft, headerY);
                headerY += 15f;
                e.Graphics.DrawString("NIPT i klientit: " + invoiceClient.FiscalNumber, regularFont, Brushes.Black, marginLeft, headerY);
                headerY += 15f;
                e.Graphics.DrawString("Adresa e klientit: " + invoiceClient.Address, regularFont, Brushes.Black, marginLeft, headerY);
                headerY += 15f;
            }
            e.Graphics.DrawLine(Pens.Black, marginLeft, headerY + 10f, lineRight, headerY + 10f);
            headerY += 15f;
            e.Graphics.DrawString("Kamarieri: " + salesOrder.Employee.Name, regularFont, Brushes.Black, marginLeft, headerY);
            // When no table is set, the table column shows "-". Otherwise Table.Number is boxed to
            // object so both branches of the conditional share a type.
            e.Graphics.DrawString("Tavolina: " + ((salesOrder.Table != null) ? ((object)salesOrder.Table.Number) : "-"), regularFont, Brushes.Black, marginLeft + 160f, headerY);
            headerY += 10f;
            e.Graphics.DrawString("Nr. porosise: " + salesOrder.Number, regularFont, Brushes.Black, marginLeft + 160f, headerY);
            headerY += 10f;
            e.Graphics.DrawLine(Pens.Black, marginLeft, headerY + 10f, lineRight, headerY + 10f);
            headerY += 20f;
            // The item table starts at a fixed position rather than at headerY. With offset at 80,
            // it starts at 310 without a client and at 360 with one, and its heading is drawn 30
            // above that.
            offset = ((!salesOrder.InvoiceClientId.IsNotNull()) ? (offset + 230f) : (offset + 280f));
            double discount = 0.0;
            e.Graphics.DrawString("Artikulli                           Sasia    Cmimi     Totali", headerFont, Brushes.Black, marginLeft, offset - 30f);
            // Combo child items are left out and printed only through their parent's price. Rows
            // are ordered by category Order descending, then by quantity descending. GroupBy keeps
            // that order and merges rows whose product id and unit price strings concatenate to
            // the same key, so a product sold at two prices prints two rows.
            foreach (IGrouping<string, SalesOrderItem> group in (from k in items
                                                                 where !k.IsComboItem
                                                                 orderby k.Product.Category.Order descending, k.Quantity descending
                                                                 select k).GroupBy((SalesOrderItem g) => g.ProductId.ToString() + g.PricePerUnit.ToString()))
            {
                // Every field used below (voucher, price, Id for combo children) comes from the
                // group's first item. Later items in the group contribute only their quantities.
                SalesOrderItem salesOrderItem = group.FirstOrDefault();
                Product product = products.Where((Product k) => k.Id == salesOrderItem.ProductId).FirstOrDefault();
                e.Graphics.DrawLine(Pens.Black, marginLeft, offset - 10f, lineRight, offset - 10f);
                List<string> nameLines = GetSubstrings(product.Name?.Trim(), 150, e.Graphics, regularFont);
                // lineHeight - 30 is -5, so the first name line starts 5 above the cursor. rowY
                // remembers that y, so quantity, price and total align with the first name line
                // even when the name wraps.
                offset += lineHeight - 30f;
                float rowY = offset;
                foreach (string nameLine in nameLines)
                {
                    e.Graphics.DrawString(nameLine, regularFont, Brushes.LightGray, marginLeft, offset);
                    // Each wrapped name segment advances 10 (lineHeight - 15). A name on two lines
                    // therefore pushes the next row down by 20 more than a one-line name.
                    offset += (float)(nameLine.Split('\n').Length * (lineHeight - 15f));
                }
                // The columns are aligned by left-padding with spaces from the same x: quantity to
                // 51 characters, unit price to 65 and line total to 82. With a proportional font
                // the alignment is only approximate.
                e.Graphics.DrawString(group.Sum((SalesOrderItem g) => g.Quantity).ToString().PadLeft(padWidth - 29), regularFont, Brushes.Black, marginLeft, rowY);
                // With a voucher, the unit price shown is the catalogue price and the line total
                // is taken at it, as for a multi-combo; the discount is summed below. For example,
                // price 500 and quantity 3 print 1500.
                if (salesOrderItem.VoucherValue.HasValue && !product.IsMultiCombo)
                {
                    double price = product.Price;
                    // "{0:n}" adds group separators and two decimals, and Replace strips a
                    // trailing ".00". For example 1500 becomes "1,500.00" and then "1,500" under a
                    // culture that uses '.' for decimals.
                    e.Graphics.DrawString(string.Format("{0:n}", price).Replace(".00", "").PadLeft(padWidth - 15), regularFont, Brushes.Black, marginLeft, rowY);
                    e.Graphics.DrawString(string.Format("{0:n}", (double)sign * group.Sum((SalesOrderItem g) => g.Quantity) * price).Replace(".00", "").PadLeft(padWidth + 2) + " " + configuration.Country.CurrencySymbol, regularFont, Brushes.Black, marginLeft, rowY);
                }
                else if (salesOrderItem.VoucherValue.HasValue && product.IsMultiCombo)
                {
                    // For a multi-combo the unit price is the sum of the catalogue prices of the
                    // combo children whose ComboParentId is the first item's Id. For example,
                    // children priced 300 and 200 give 500.
                    double comboPrice = items.Where((SalesOrderItem k) => k.IsComboItem && k.ComboParentId == salesOrderItem.Id).Sum((SalesOrderItem g) => g.Product.Price);
                    e.Graphics.DrawString(string.Format("{0:n}", comboPrice).Replace(".00", "").PadLeft(padWidth - 15), regularFont, Brushes.Black, marginLeft, rowY);
                    e.Graphics.DrawString(string.Format("{0:n}", (double)sign * group.Sum((SalesOrderItem g) => g.Quantity) * comboPrice).Replace(".00", "").PadLeft(padWidth + 2) + " " + configuration.Country.CurrencySymbol, regularFont, Brushes.Black, marginLeft, rowY);
                }
                else
                {
                    double pricePerUnit = salesOrderItem.PricePerUnit;
                    e.Graphics.DrawString(string.Format("{0:n}", pricePerUnit).Replace(".00", "").PadLeft(padWidth - 15), regularFont, Brushes.Black, marginLeft, rowY);
                    e.Graphics.DrawString(string.Format("{0:n}", (double)sign * group.Sum((SalesOrderItem g) => g.Quantity) * pricePerUnit).Replace(".00", "").PadLeft(padWidth + 2) + " " + configuration.Country.CurrencySymbol, regularFont, Brushes.Black, marginLeft, rowY);
                }
                if (salesOrderItem.VoucherValue.HasValue && !product.IsMultiCombo)
                {
                    // Discount adds the voucher share of every unit in the group. For example, price
                    // 500, voucher 20 and quantity 3 add 300.
                    discount += group.Sum((SalesOrderItem g) => g.Quantity) * product.Price * (salesOrderItem.VoucherValue.Value / 100.0);
                }
                else if (salesOrderItem.VoucherValue.HasValue && product.IsMultiCombo)
                {
                    // The multi-combo discount applies the voucher percentage to the children's
                    // summed price for every unit. For example, children totalling 500, voucher 10
                    // and quantity 2 add 100.
                    discount += group.Sum((SalesOrderItem g) => g.Quantity) * items.Where((SalesOrderItem k) => k.IsComboItem && k.ComboParentId == salesOrderItem.Id).Sum((SalesOrderItem g) => g.Product.Price) * (salesOrderItem.VoucherValue.Value / 100.0);
                }
                // After each row the cursor moves a further 20 (lineHeight - 5), on top of the
                // name lines.
                offset += lineHeight - 5f;
            }
            e.Graphics.DrawLine(Pens.Black, marginLeft, offset - 10f, lineRight, offset - 10f);
            offset += 5f;
            // SubTotal and VatAmount are nullable and read with .Value, so both must be set on the
            // order or this throws. The printed totals come from the order, not from the row sums
            // above.
            double subTotal = salesOrder.SubTotal.Value;
            double vatAmount = salesOrder.VatAmount.Value;
            double total = salesOrder.Total;
            e.Graphics.DrawString("TOTAL ", new Font("Rubik", 14f, FontStyle.Bold, GraphicsUnit.Point), Brushes.Black, marginLeft, offset);
            // The amount is left-padded to 48 characters in the same 14pt bold font as "TOTAL ".
            // That pushes it toward the right edge on the same line.
            e.Graphics.DrawString((string.Format("{0:n}", Math.Round((double)sign * total, 2)).Replace(".00", "") + " " + configuration.Country.CurrencySymbol).ToString().PadLeft(padWidth - 32), new Font("Rubik", 14f, FontStyle.Bold, GraphicsUnit.Point), Brushes.Black, marginLeft, offset);
            offset += 25f;
            double? currencyExchange = configuration.CurrencyExchange;
            // The converted amount is shown only for a configured rate that is positive and not 1.
            bool showExchange = currencyExchange.HasValue && currencyExchange.Value != 1.0 && currencyExchange.Value > 0.0;
            if (showExchange)
            {
                // The order total is divided by the rate and rounded to two places. For example,
                // total 1000 at rate 100 prints "10 €".
                e.Graphics.DrawString((string.Format("{0:n}", Math.Round((double)sign * total / configuration.CurrencyExchange.Value, 2)).Replace(".00", "") + " €").ToString().PadLeft(padWidth - 32), new Font("Rubik", 14f, FontStyle.Bold, GraphicsUnit.Point), Brushes.Black, marginLeft, offset);
                offset += 25f;
            }
            // Leading spaces right-align the label text. The amounts drawn over the same line are
            // padded to 83 characters.
            e.Graphics.DrawString("                                        Pa TVSH (VAT): ", regularFont, Brushes.Black, marginLeft, offset);
            e.Graphics.DrawString((string.Format("{0:n}", Math.Round((double)sign * subTotal, 2)).Replace(".00", "") + " " + configuration.Country.CurrencySymbol).ToString().PadLeft(padWidth + 3), regularFont, Brushes.Black, marginLeft, offset);
            offset += 15f;
            e.Graphics.DrawString("                                              TVSH (VAT): ", regularFont, Brushes.Black, marginLeft, offset);
            e.Graphics.DrawString((string.Format("{0:n}", Math.Round((double)sign * vatAmount, 2)).Replace(".00", "") + " " + configuration.Country.CurrencySymbol).ToString().PadLeft(padWidth + 3), regularFont, Brushes.Black, marginLeft, offset);
            offset += 15f;
            e.Graphics.DrawString("                                                       Zbritje: ", regularFont, Brushes.Black, marginLeft, offset);
            // The discount is the sum accumulated in the row loop, and sign is applied to it like
            // the other amounts, so a cancelled invoice shows a negative discount.
            e.Graphics.DrawString((string.Format("{0:n}", Math.Round((double)sign * discount, 2)).Replace(".00", "") + " " + configuration.Country.CurrencySymbol).ToString().PadLeft(padWidth + 3), regularFont, Brushes.Black, marginLeft, offset);
            offset += 25f;
            // The configured extra message is wrapped by GetSubstrings with 300 passed as the
            // width. Each '\n' segment of a returned piece advances the cursor by 15.
            List<string> messageLines = GetSubstrings(configuration.FiscalExtraMessage, 300, e.Graphics, new Font("Rubik", 10f, FontStyle.Bold, GraphicsUnit.Point));
            foreach (string messageLine in messageLines)
            {
                e.Graphics.DrawString(messageLine, new Font("Rubik", 10f, FontStyle.Bold, GraphicsUnit.Point), Brushes.LightGray, marginLeft, offset);
                offset += (float)messageLine.Split('\n').Length * 15;
            }
            offset += 40f;
            // These two lines print the iic and fic values from the fiscalization response.
            e.Graphics.DrawString("NSLF: " + iic, regularFont, Brushes.Black, marginLeft, offset);
            offset += 15f;
            e.Graphics.DrawString("NIVF: " + fic, regularFont, Brushes.Black, marginLeft, offset);
            offset += 15f;
            // The QR encodes the verification URL from the response with low error correction. The
            // bitmap is drawn at x 85 with its top 10 below the cursor.
            QrCode qrCode = QrCode.EncodeText(verifyUrl, QrCode.Ecc.Low);
            float qrY = offset + 10;
            e.Graphics.DrawImage(qrCode.ToBitmap(2, 0), new Point((int)marginLeft + 80, (int)qrY));
            // The two footer lines sit at fixed distances (110 and 125) below the QR top. This
            // assumes the QR image is no taller than about 110.
            e.Graphics.DrawString("Fiskalizuar nga fature.al", new Font("Rubik", 10f, FontStyle.Bold, GraphicsUnit.Point), Brushes.LightGray, marginLeft + 45f, qrY + 110f);
            e.Graphics.DrawString("VENDOR - www.vendor.example", new Font("Rubik", 10f, FontStyle.Bold, GraphicsUnit.Point), Brushes.LightGray, marginLeft + 50f, qrY + 125f);
            // Only copies get the extra copy label, placed 160 below the QR top.
            if (isCopy)
            {
                e.Graphics.DrawString("Kopje kupon fiskal", new Font("Rubik", 12f, FontStyle.Bold, GraphicsUnit.Point), Brushes.Black, marginLeft + 45f, qrY + 160f);
            }
            // The invoice always ends on this page, because nothing above measures against the
            // page height.
            e.HasMorePages = false;
        }
        /// <summary>
        /// Draws a pickup or tracking ticket. A 90-wide logo column sits at the left, and a text
        /// column to its right holds the title, the prefixed order number, three instruction lines
        /// and a QR, all centred.
        /// </summary>
        private void PrintQROrder(object sender, PrintPageEventArgs e, SalesOrder salesOrder)
        {
            // The three fonts are disposed when the method leaves these scopes, so they are not
            // reused outside this method.
            using (Font labelFont = new Font("Rubik", 10f, FontStyle.Bold))
            {
                using (Font numberFont = new Font("Rubik", 36f, FontStyle.Bold))
                {
                    using Font textFont = new Font("Rubik", 9f, FontStyle.Regular);
                    e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                    e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                    e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                    float pageWidth = e.PageBounds.Width;
                    float margin = 8f;
                    float logoWidth = 90f;
                    // The text column starts after margin, logo width and an 8 gap, at x 106, and
                    // keeps a margin on the right. For example, a page 280 wide gives a column 166
                    // wide.
                    RectangleF textArea = new RectangleF(margin + logoWidth + 8f, margin, pageWidth - (margin * 2f + logoWidth + 8f), e.PageBounds.Height - margin * 2f);
                    // The displayed number is prefixed by delivery type: COD gives "D",
                    // FastDelivery gives "T" and every other type gives "A". For example, order 42
                    // for COD shows "D42".
                    string prefix = salesOrder.DeliveryType switch
                    {
                        DeliveryType.COD => "D",
                        DeliveryType.FastDelivery => "T",
                        _ => "A",
                    };
                    string orderNumber = $"{prefix}{salesOrder.Number}";
                    string title = "NUMRI I POROSISË";
                    string line1 = "Shikoni për " + orderNumber + " në ekran ose";
                    string line2 = "skanoni QR-kodin për të ndjekur dhe";
                    string line3 = "vlerësuar porosinë nga telefoni juaj";
                    StringFormat format = new StringFormat
                    {
                        Alignment = StringAlignment.Center,
                        LineAlignment = StringAlignment.Near
                    };
                    // The strings are measured with the column width as the wrap limit, so each
                    // height includes wrapping. These heights set both the drawing rectangles and
                    // the total content height used to centre the logo.
                    SizeF titleSize = e.Graphics.MeasureString(title, labelFont, (int)textArea.Width, format);
                    SizeF numberSize = e.Graphics.MeasureString(orderNumber, numberFont, (int)textArea.Width, format);
                    SizeF line1Size = e.Graphics.MeasureString(line1, textFont, (int)textArea.Width, format);
                    SizeF line2Size = e.Graphics.MeasureString(line2, textFont, (int)textArea.Width, format);
                    SizeF line3Size = e.Graphics.MeasureString(line3, textFont, (int)textArea.Width, format);
                    float titleGap = 6f;
                    float numberGap = 10f;
                    float qrGap = 14f;
                    // Takes the first six characters of the order Id's string form and appends
                    // them to a fixed URL prefix for the QR.
                    string shortId = string.Join("", salesOrder.Id.ToString().Take(6));
                    string orderUrl = "orders.example/o/0" + shortId;
                    QrCode qrCode = QrCode.EncodeText(orderUrl, QrCode.Ecc.Low);
                    int maxQrSize = (int)MathF.Min(textArea.Width * 0.85f, 220f);
                    // Integer division gives the pixels per QR module that fit the target size,
                    // which is 85% of the column capped at 220. For example, a 166 column gives
                    // 141, and a 25-module code gives 5. Math.Max keeps the scale at least 1 when
                    // the code has more modules than pixels available.
                    int moduleScale = Math.Max(1, maxQrSize / qrCode.Size);
                    Bitmap qrImage = qrCode.ToBitmap(moduleScale, 4);
                    float qrWidth = qrImage.Width;
                    float qrHeight = qrImage.Height;
                    // This sum is the full height of the text and QR stack, including the gaps.
                    // The logo is centred against it.
                    float contentHeight = titleSize.Height + titleGap + numberSize.Height + numberGap + line1Size.Height + line2Size.Height + line3Size.Height + qrGap + qrHeight;
                    float top = textArea.Top;
                    // The logo is loaded from the configured path on every print. Any exception,
                    // such as a missing file or an unreadable image, falls back to drawing
                    // placeholder text centred in the logo column.
                    try
                    {
                        using Image logo = Image.FromFile(_posConfig.pathImage2);
                        float logicalWidth = logoWidth;
                        // The logo is scaled to the fixed 90 width while keeping its aspect ratio,
                        // then centred vertically against the content. For example, a 300x150
                        // image scales by 0.3 to a height of 45.
                        float scale = logicalWidth / logo.Width;
                        float logicalHeight = (float)logo.Height * scale;
                        float logicalX = margin;
                        float logicalY = top + (contentHeight - logicalHeight) / 2f;
                        e.Graphics.DrawImage(logo, logicalX, logicalY, logicalWidth, logicalHeight);
                    }
                    catch
                    {
                        e.Graphics.DrawString("Store\nLogo", labelFont, Brushes.Black, new RectangleF(margin, top, logoWidth, contentHeight), new StringFormat
                        {
                            Alignment = StringAlignment.Center,
                            LineAlignment = StringAlignment.Center
                        });
                    }
                    // Each block is drawn in a rectangle of its measured height. top then advances
                    // by that height plus any gap, so the blocks stack without overlap.
                    e.Graphics.DrawString(title, labelFont, Brushes.Black, new RectangleF(textArea.Left, top, textArea.Width, titleSize.Height), format);
                    top += titleSize.Height + titleGap;
                    e.Graphics.DrawString(orderNumber, numberFont, Brushes.Black, new RectangleF(textArea.Left, top, textArea.Width, numberSize.Height), format);
                    top += numberSize.Height + numberGap;
                    e.Graphics.DrawString(line1, textFont, Brushes.Black, new RectangleF(textArea.Left, top, textArea.Width, line1Size.Height), format);
                    top += line1Size.Height;
                    e.Graphics.DrawString(line2, textFont, Brushes.Black, new RectangleF(textArea.Left, top, textArea.Width, line2Size.Height), format);
                    top += line2Size.Height;
                    e.Graphics.DrawString(line3, textFont, Brushes.Black, new RectangleF(textArea.Left, top, textArea.Width, line3Size.Height), format);
                    top += line3Size.Height + qrGap;
                    // Centres the QR horizontally within the text column.
                    float qrX = textArea.Left + (textArea.Width - qrWidth) / 2f;
                    e.Graphics.DrawImage(qrImage, qrX, top, qrWidth, qrHeight);
                    // The QR bitmap is created per print, so it is disposed right after drawing.
                    // The ticket is always a single page.
                    qrImage.Dispose();
                    e.HasMorePages = false;
                }
            }
        }
    }
}
