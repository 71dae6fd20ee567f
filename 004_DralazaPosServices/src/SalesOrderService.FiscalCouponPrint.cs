/*
 * Draws a one-page sales invoice onto a print page, either for one order or for several orders
 * whose totals are added together. The handler takes the order, its items, the product list, the
 * seller configuration, the buyer and the payment. It writes a title with an invoice number,
 * seller and buyer blocks, an item table, a totals block, signature lines and a closing note. Two
 * vertical cursors drive the layout: one for the header blocks and one for the table and
 * everything below it, and the second is derived from where the first ends. Labels are localized
 * through the shared POS configuration, and the invoice number and multi-order totals are read
 * through the repository while the page is drawn.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;

using Dralaza.Pos.Entities;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Services.Contracts;
using System.Net.Http;
using Tiny.RestClient;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using Microsoft.EntityFrameworkCore;
using System.Globalization;
using System.Drawing;
using Net.Codecrete.QrCodeGenerator;
using Document = Dralaza.Pos.Entities.Document;

#endregion

namespace Dralaza.Pos.Services
{
    #region Methods

    public partial class SalesOrderService : ISalesOrderService
    {
        #region Private Methods
        /// <summary>
        /// The PrintPage event passes only sender and e, so the caller must bind every other
        /// argument. Item rows are built here, and prices are shown without VAT when the payment is
        /// flagged NoVat. The discount total is also computed here, while subtotal, VAT and total
        /// come from the stored order or orders.
        /// </summary>
        private void printDocument_FiscalCoupon(object sender, PrintPageEventArgs e, InvoiceClient invoiceClient, SalesOrder salesOrder, Guid? printerId, IEnumerable<SalesOrderItem> items, IEnumerable<Product> products, PosConfiguration configuration, List<Guid> multipleOrdersIds, Payment payment, bool multipleOrders = false)
        {

            Font printFontRegular = new Font("Rubik", 9, FontStyle.Regular, GraphicsUnit.Point);
            // This font is plain when printRegular is set. It is only passed to GetSubstrings for
            // product names, which are then drawn with the regular font.
            Font printFontOblique = new Font("Rubik", 9, _posConfig.printRegular ? FontStyle.Regular : FontStyle.Italic, GraphicsUnit.Point);
            Font printFontBold = new Font("Rubik", 9, FontStyle.Bold, GraphicsUnit.Point);
            Font TipoKomercialeBold = new Font("Rubik", 14, FontStyle.Bold, GraphicsUnit.Point);
            Font TipoKomercialeBold2 = new Font("Rubik", 24, FontStyle.Bold, GraphicsUnit.Point);
            double totalPrice = 0;

            // Positions are in points from the page origin: vertical is the header cursor, stomi
            // the table cursor, n the left margin of every string, and max the right end of each
            // horizontal rule. sliceTreshHoldForItemOrder is the base width for PadLeft, because
            // table columns are placed by left-padding each value with spaces and drawing it from
            // the margin.
            float vertical = 50f;
            float stomi = 45f + vertical;
            float n = 5f;
            float max = 280.0f;
            int sliceTreshHoldForItemOrder = 80;
            float verticalLineSpace = 25f;
           
            DateTime salesDay = salesOrder.SalesDay.HasValue ? salesOrder.SalesDay.Value : salesOrder.Date.Value;

            // The title sits 40 above the header cursor and the number 20 above it, so with
            // vertical at 50 they land at 10 and 30.
            e.Graphics.DrawString(@_posConfig.Localizator.Get("Fature tatimore e shitjes", _posConfig.LanguageCode), new Font("Rubik", 12, FontStyle.Bold, GraphicsUnit.Point), Brushes.Black, n, vertical - 40);
            // The number comes from the repository call for this order id and is joined to the
            // order code with a slash; the call runs each time the page is drawn.
            e.Graphics.DrawString("Nr: " + _repository.RegularInvoiceGenerateOrGetNumber(salesOrder.Id).ToString() + "/" + salesOrder.Code, TipoKomercialeBold, Brushes.Black, n, vertical - 20);

            vertical += 35f;
            e.Graphics.DrawString(_posConfig.Localizator.Get("Shites", _posConfig.LanguageCode) + ": ", printFontBold, Brushes.Black, n, vertical);
            vertical += 15f;
            e.Graphics.DrawString(configuration.Name != null ? configuration.Name : "", printFontRegular, Brushes.Black, n, vertical);
            vertical += 15f;
            e.Graphics.DrawString(configuration.Address != null ? configuration.Address : "", printFontRegular, Brushes.Black, n, vertical);
            vertical += 15f;
            // The seller's fiscal label depends on the configured country: NRF for KS, NIPT for
            // AL. For any other country the line stays blank, but the cursor still advances below.
            if (configuration.Country.Code == "KS")
            {
                e.Graphics.DrawString(_posConfig.Localizator.Get("NRF", _posConfig.LanguageCode) + ": " + (configuration.FiscalNumber != null ? configuration.FiscalNumber : ""), printFontRegular, Brushes.Black, n, vertical);
            }
            else if (configuration.Country.Code == "AL")
            {
                e.Graphics.DrawString(_posConfig.Localizator.Get("NIPT", _posConfig.LanguageCode) + ": " + (configuration.FiscalNumber != null ? configuration.FiscalNumber : ""), printFontRegular, Brushes.Black, n, vertical);
            }
            vertical += 15f;
            e.Graphics.DrawString((configuration.Bank != null && configuration.Bank.Name != null ? configuration.Bank.Name : "") + " " + (configuration.BankNr != null ? configuration.BankNr : ""), printFontRegular, Brushes.Black, n, vertical);

            vertical += 35f;
            e.Graphics.DrawString(_posConfig.Localizator.Get("Bleres", _posConfig.LanguageCode) + ": ", printFontBold, Brushes.Black, n, vertical);
            vertical += 15f;
            e.Graphics.DrawString(invoiceClient.Name != null ? invoiceClient.Name : "", printFontRegular, Brushes.Black, n, vertical);
            vertical += 15f;
            e.Graphics.DrawString(invoiceClient.Address != null ? invoiceClient.Address : "", printFontRegular, Brushes.Black, n, vertical);
            vertical += 15f;
            // A buyer whose type is ngo, in any letter case, gets the NRR label whatever the
            // country; other buyers get the same KS and AL labels as the seller.
            if (invoiceClient.Type.ToLower().Equals("ngo"))
            {
                e.Graphics.DrawString(_posConfig.Localizator.Get("NRR", _posConfig.LanguageCode) + ": " + (invoiceClient.FiscalNumber != null ? invoiceClient.FiscalNumber : ""), printFontRegular, Brushes.Black, n, vertical);
            }
            else if (configuration.Country.Code == "KS")
            {
                e.Graphics.DrawString(_posConfig.Localizator.Get("NRF", _posConfig.LanguageCode) + ": " + (invoiceClient.FiscalNumber != null ? invoiceClient.FiscalNumber : ""), printFontRegular, Brushes.Black, n, vertical);
            }
            else if (configuration.Country.Code == "AL")
            {
                e.Graphics.DrawString(_posConfig.Localizator.Get("NIPT", _posConfig.LanguageCode) + ": " + (invoiceClient.FiscalNumber != null ? invoiceClient.FiscalNumber : ""), printFontRegular, Brushes.Black, n, vertical);
            }
            vertical += 15f;
            e.Graphics.DrawString(invoiceClient.Telephone != null ? invoiceClient.Telephone : "", printFontRegular, Brushes.Black, n, vertical);
            vertical += 15f;
            e.Graphics.DrawString(invoiceClient.ContactPerson != null ? invoiceClient.ContactPerson : "", printFontRegular, Brushes.Black, n, vertical);

            // After the fixed steps above, vertical is 255 here, so stomi becomes 95 + 255 + 5 =
            // 355. The column header is then drawn 30 above that, at 325.
            stomi += vertical + verticalLineSpace - 20f;
            vertical += 35f;

            DateTime orderDate = salesOrder.LastUpdated.Value;
            // The order date is the last update time, printed as day, month and two-digit year in
            // the invariant culture, 110 right of the margin.
            e.Graphics.DrawString(_posConfig.Localizator.Get("Data e porosise:", _posConfig.LanguageCode) + " " + orderDate.ToString("dd-MM-yy", CultureInfo.InvariantCulture), printFontBold, Brushes.Black, n + 110f, vertical - 3f);

            e.Graphics.DrawString(_posConfig.Localizator.Get("#Artikulli                                  Sas.   Cm.   Zbr.   Tot.", _posConfig.LanguageCode), printFontBold, Brushes.Black, n, stomi - 30f);

            double totalVoucher = 0;
            // Rows leave out combo child items and zero-priced items and are sorted by category
            // order, then quantity, both descending. Items whose product id text plus unit price
            // text match are merged. For example, one product sold at 2.5 with quantities 1 and 3
            // becomes a single row of 4, while the same product at 3 forms its own row.
            List<IGrouping<string, SalesOrderItem>> mLista = items
                .Where(k => !k.IsComboItem && k.PricePerUnit != 0.00)
                .OrderByDescending(k => k.Product.Category.Order)
                .ThenByDescending(k => k.Quantity)
                .GroupBy(g => g.ProductId.ToString() + g.PricePerUnit.ToString())
                .ToList();

            foreach (var group in mLista)
            {
                // The group's first item stands for the whole row, so its discount, and for a
                // multi-combo its combo children, decide the price and discount columns.
                SalesOrderItem item = group.FirstOrDefault();
                Product product = products.FirstOrDefault(k => k.Id == item.ProductId);

                // Each row opens with a rule 10 above the cursor. The cursor then moves up 5, so
                // the name starts just under the rule.
                e.Graphics.DrawLine(Pens.Black, n, stomi - 10, max, stomi - 10);
                List<string> subStrings = GetSubstrings(product.Name, 100, e.Graphics, printFontOblique);

                stomi += verticalLineSpace - 30.00f;
                // thirdMargin keeps the row's top, so the numeric columns print level with the
                // first name line even after a wrapped name moves the cursor down.
                float thirdMargin = stomi;

                // Each name piece from GetSubstrings is drawn in light gray and moves the cursor
                // down 10 per text line it contains, so a two-line piece takes 20.
                foreach (string subItem in subStrings)
                {
                    e.Graphics.DrawString(subItem, printFontRegular, Brushes.LightGray, n, stomi);
                    stomi += subItem.Split('\n').Length * (verticalLineSpace - 15);
                }

                double quantity = group.Sum(g => g.Quantity);
                // Quantity is summed across the group and padded to 51 characters. Price, discount
                // and total use 60, 70 and 82, which is what spaces the columns apart.
                e.Graphics.DrawString(quantity.ToString().PadLeft(sliceTreshHoldForItemOrder - 29), printFontRegular, Brushes.Black, n, thirdMargin);

                if (item.VoucherValue.HasValue && !product.IsMultiCombo)
                {
                    double cmimi = product.Price;
                    // With NoVat the catalogue price is shown net of VAT by dividing by one plus
                    // the rate, so a price of 12 at VAT 20 prints as 10.
                    if (payment.NoVat)
                    {
                        cmimi /= 1.0 + product.Vat.Level / 100.0;
                    }
                    // The n format gives two decimals and Replace drops a .00, so 10.00 prints as
                    // 10 while 10.50 stays as it is.
                    e.Graphics.DrawString(string.Format("{0:n}", cmimi).Replace(".00", "").PadLeft(sliceTreshHoldForItemOrder - 20), printFontRegular, Brushes.Black, n, thirdMargin);
                    // The argument is already a string, so the n format has no effect and the
                    // value prints as it is with a percent sign, for example 15%.
                    e.Graphics.DrawString(string.Format("{0:n}", item.VoucherValue.ToString() + "%").Replace(".00", "").PadLeft(sliceTreshHoldForItemOrder - 10), printFontRegular, Brushes.Black, n, thirdMargin);
                    // In the discount case the last column shows the line total at the catalogue
                    // price, as for a multi-combo; the discount is printed under Zbritje. For
                    // example, quantity 2 and price 10 give 20.
                    e.Graphics.DrawString(string.Format("{0:n}", quantity * cmimi).Replace(".00", "").PadLeft(sliceTreshHoldForItemOrder + 2), printFontRegular, Brushes.Black, n, thirdMargin);
                }
                else if (item.VoucherValue.HasValue && product.IsMultiCombo)
                {
                    // A multi-combo's unit price is the sum of the catalogue prices of items
                    // flagged as combo children of this row's first item, so children at 4 and 6
                    // give 10. Only that one item's children count, even when the group holds
                    // several items.
                    double cmimi = items.Where(k => k.IsComboItem && k.ComboParentId == item.Id).Sum(g => g.Product.Price);
                    if (payment.NoVat)
                    {
                        cmimi /= 1.0 + product.Vat.Level / 100.0;
                    }
                    e.Graphics.DrawString(string.Format("{0:n}", cmimi).Replace(".00", "").PadLeft(sliceTreshHoldForItemOrder - 20), printFontRegular, Brushes.Black, n, thirdMargin);
                    e.Graphics.DrawString(string.Format("{0:n}", item.VoucherValue.ToString() + "%").Replace(".00", "").PadLeft(sliceTreshHoldForItemOrder - 10), printFontRegular, Brushes.Black, n, thirdMargin);
                    e.Graphics.DrawString(string.Format("{0:n}", quantity * cmimi).Replace(".00", "").PadLeft(sliceTreshHoldForItemOrder + 2), printFontRegular, Brushes.Black, n, thirdMargin);
                }
                else
                {
                    // Without a discount the unit price is the stored PricePerUnit, and the
                    // discount column receives only padding.
                    double cmimi = item.PricePerUnit;
                    if (payment.NoVat)
                    {
                        cmimi /= 1.0 + product.Vat.Level / 100.0;
                    }
                    e.Graphics.DrawString(string.Format("{0:n}", cmimi).Replace(".00", "").PadLeft(sliceTreshHoldForItemOrder - 20), printFontRegular, Brushes.Black, n, thirdMargin);
                    e.Graphics.DrawString(string.Format("{0:n}", "").PadLeft(sliceTreshHoldForItemOrder - 10), printFontRegular, Brushes.Black, n, thirdMargin);
                    e.Graphics.DrawString(string.Format("{0:n}", quantity * cmimi).Replace(".00", "").PadLeft(sliceTreshHoldForItemOrder + 2), printFontRegular, Brushes.Black, n, thirdMargin);
                }

                totalPrice += quantity * item.PricePerUnit;

                if (item.VoucherValue.HasValue && !product.IsMultiCombo)
                {
                    // Adds the row's discount on the VAT-inclusive catalogue price, times the row
                    // quantity. This is the figure printed under Zbritje.
                    totalVoucher += quantity * product.Price * (item.VoucherValue.Value / 100.0);
                }
                else if (item.VoucherValue.HasValue && product.IsMultiCombo)
                {
                    // The multi-combo discount uses the same sum of child prices with VAT
                    // included, even under NoVat. For example, quantity 2, children summing to 10
                    // and a discount of 15 percent add 3.
                    totalVoucher += quantity * items.Where(k => k.IsComboItem && k.ComboParentId == item.Id).Sum(g => g.Product.Price) * (item.VoucherValue.Value / 100.0);
                }

                // Each row then adds 25 to the cursor before the next rule.
                stomi += verticalLineSpace;
            }

            e.Graphics.DrawLine(Pens.Black, n, stomi - 10, max, stomi - 10);
            stomi += 15f;

            // Subtotal, VAT and total are the stored order values, not sums of the printed rows;
            // only the discount line is computed from the rows.
            double subTotal = salesOrder.SubTotal.Value;
            double vatAmount = salesOrder.VatAmount.Value;

            double total = salesOrder.Total;
            // For a multi-order print, the three totals are rebuilt by summing the orders whose
            // ids are in multipleOrdersIds, read without change tracking. The item rows still come
            // from the items passed in.
            if (multipleOrders)
            {
                total = 0;
                subTotal = 0;
                vatAmount = 0;

                var salesOrders = _repository.Search()
                                    .AsNoTracking().Where(r => multipleOrdersIds.Contains(r.Id))
                                    .ToList();

                foreach (var s in salesOrders)
                {
                    total += s.Total;
                    subTotal += s.SubTotal.Value;
                    vatAmount += s.VatAmount.Value;
                }
            }

            e.Graphics.DrawString(_posConfig.Localizator.Get("                            Vlera pa TVSH", _posConfig.LanguageCode) + ": ", printFontRegular, Brushes.Black, n, stomi);
            // Amounts are rounded to two places, trimmed of .00, given the country's currency
            // symbol and padded to 75 characters to push them right.
            e.Graphics.DrawString((string.Format("{0:n}", Math.Round(subTotal, 2)).Replace(".00", "") + " " + configuration.Country.CurrencySymbol).PadLeft(sliceTreshHoldForItemOrder - 5), printFontRegular, Brushes.Black, n, stomi);
            stomi += 15f;
            e.Graphics.DrawString(_posConfig.Localizator.Get("                            TVSH", _posConfig.LanguageCode) + ": ", printFontRegular, Brushes.Black, n, stomi);
            e.Graphics.DrawString((string.Format("{0:n}", Math.Round(vatAmount, 2)).Replace(".00", "") + " " + configuration.Country.CurrencySymbol).PadLeft(sliceTreshHoldForItemOrder - 5), printFontRegular, Brushes.Black, n, stomi);
            stomi += 15f;
            e.Graphics.DrawString(_posConfig.Localizator.Get("                            Zbritje", _posConfig.LanguageCode) + ": ", printFontRegular, Brushes.Black, n, stomi);
            e.Graphics.DrawString((string.Format("{0:n}", Math.Round(totalVoucher, 2)).Replace(".00", "") + " " + configuration.Country.CurrencySymbol).PadLeft(sliceTreshHoldForItemOrder - 5), printFontRegular, Brushes.Black, n, stomi);

            stomi += 25f;
            // The amount due is bold and padded to 86 characters.
            e.Graphics.DrawString(_posConfig.Localizator.Get("                                 PER PAGESE", _posConfig.LanguageCode) + ": ", printFontBold, Brushes.Black, n, stomi);
            e.Graphics.DrawString((string.Format("{0:n}", Math.Round(total, 2)).Replace(".00", "") + " " + configuration.Country.CurrencySymbol).PadLeft(sliceTreshHoldForItemOrder + 6), printFontBold, Brushes.Black, n, stomi);

            stomi += 50f;
            e.Graphics.DrawString(_posConfig.Localizator.Get("              Dorezoi                                 Pranoi", _posConfig.LanguageCode), printFontRegular, Brushes.Black, n, stomi);
            stomi += 45f;
            // Signature rules and the stamp note are drawn for every country code except me,
            // compared in lower case. This test uses the POS country code, not the configuration
            // country that chose the fiscal labels.
            if (!_posConfig.CountryCode.ToLower().Equals("me"))
            {
                // Two rules, from 5 to 135 and from 145 to 305, sit under the Dorezoi and Pranoi
                // labels.
                e.Graphics.DrawLine(Pens.Black, n, stomi, n + 130, stomi);
                e.Graphics.DrawLine(Pens.Black, n + 140, stomi, n + 300, stomi);

                List<string> subStrings = GetSubstrings(_posConfig.Localizator.Get("Kjo fature eshte e vlefshme pa vule.", _posConfig.LanguageCode), 250, e.Graphics, printFontRegular);
                // Inside this branch the code is never me, so the cursor always moves 60 here.
                stomi += !_posConfig.CountryCode.ToLower().Equals("me") ? 60 : 10;

                foreach (string subItem in subStrings)
                {
                    e.Graphics.DrawString(subItem, printFontRegular, Brushes.LightGray, n, stomi);
                    // Each piece of the note moves the cursor down 15 per text line.
                    stomi += subItem.Split('\n').Length * 15;
                }
            }
            int bumpPosY = 0;
            // For country code me, a QR code of fixed text with high error correction is drawn at
            // scale 3 with no border, at x 90 and 75 above the cursor. The thanks line then goes
            // 20 below the cursor; for other codes it goes 15 below.
            if (_posConfig.CountryCode.ToLower().Equals("me"))
            {
                QrCode qrCode = QrCode.EncodeText("Thank You for Visiting!", QrCode.Ecc.High);
                bumpPosY = -75;
                e.Graphics.DrawImage(qrCode.ToBitmap(3, 0), new Point((int)n + 85, (int)(stomi + bumpPosY)));

                e.Graphics.DrawString(_posConfig.Localizator.Get("Ju faleminderit per bashkepunim.", _posConfig.LanguageCode), printFontRegular, Brushes.LightGray, n, stomi + bumpPosY + 70 + 25);
            }
            else
            {
                e.Graphics.DrawString(_posConfig.Localizator.Get("Ju faleminderit per bashkepunim.", _posConfig.LanguageCode), printFontRegular, Brushes.LightGray, n, stomi + 15);
            }

            // The page is always the last one, so anything drawn past the bottom edge is not
            // carried to a second page.
            e.HasMorePages = false;
        }
        #endregion
    }

    #endregion
}
