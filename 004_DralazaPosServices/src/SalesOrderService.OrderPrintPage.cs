/*
 * Draws one printed page of a sales order onto the Graphics of a PrintPageEventArgs, either as a
 * kitchen ticket with quantities (printTotal false) or as a non-fiscal bill with prices and totals
 * (printTotal true). A header comes first, with a delivery marker or table label, the order
 * number, the staff name and, on wide printers, the time. Two passes over the items follow: the
 * first draws combo parents with their children, the second draws every remaining non-combo item.
 * Both passes share the ids list, the categoryId of the previous row and one running vertical
 * offset that each row advances. On the bill, service fees, discount, card fee, a converted total
 * and country footers come after the list, and GetSubstrings wraps long text into lines that the
 * loops draw one by one.
 */
using Net.Codecrete.QrCodeGenerator;
using SkiaSharp;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Services.Contracts;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Net.WebSockets;
using Twilio;
namespace Dralaza.Pos.Services
{
    public partial class SalesOrderService : ISalesOrderService
    {
        /// <summary>
        /// Draws the whole page in a single call from the event arguments and the order data passed
        /// with them. offset is the starting y, and zero selects the default of 95. TotalSum is
        /// added to the sum of the items drawn here before any total is printed. The HasMorePages
        /// parameter only decides whether the totals block appears; it does not set e.HasMorePages.
        /// items must also hold the combo children, because children are found in it by
        /// ComboParentId and their names come from its Product properties.
        /// </summary>
        private void printDocument_PrintPage(object sender, PrintPageEventArgs e, SalesOrder salesOrder, Printer printer, IEnumerable<SalesOrderItem> items, IEnumerable<Product> products, bool excludeCompoundParent, List<ProductItem> allCompoundProducts1, PosConfiguration configuration, bool printTotal, bool isMultiCombo,bool isStaff=false,float offset=0f, bool HasMorePages = false, double TotalSum=0)
        {
            // All sizes are in millimetres. The 25 mm bold face is used for the delivery letter,
            // the table number and the payment and staff labels, and the 24 mm face for the
            // kitchen quantity of a plain combo.
            System.Drawing.Font order = new System.Drawing.Font("Rubik", 10 , FontStyle.Regular, GraphicsUnit.Millimeter);
            System.Drawing.Font productQuantity = new System.Drawing.Font("Rubik", 8 , FontStyle.Regular, GraphicsUnit.Millimeter);
            // Item comments are drawn in this font, regular or italic depending on
            // _posConfig.printRegular.
            System.Drawing.Font productSmallQuantity = new System.Drawing.Font("Rubik", 10 , _posConfig.printRegular ? FontStyle.Regular :  FontStyle.Italic, GraphicsUnit.Millimeter);
            System.Drawing.Font productSmallQuantity1 = new System.Drawing.Font("Rubik", 10 , FontStyle.Bold, GraphicsUnit.Millimeter);
            System.Drawing.Font productName = new System.Drawing.Font("Rubik", 14 , FontStyle.Bold, GraphicsUnit.Millimeter);
            System.Drawing.Font productNameSmaller = new System.Drawing.Font("Rubik", 24 , FontStyle.Bold, GraphicsUnit.Millimeter);
            System.Drawing.Font productNameSmall = new System.Drawing.Font("Rubik", 25 , FontStyle.Bold, GraphicsUnit.Millimeter);
            System.Drawing.Font productNameSmaller1 = new System.Drawing.Font("Rubik", 16 , FontStyle.Bold, GraphicsUnit.Millimeter);
            System.Drawing.Font price = new System.Drawing.Font("Rubik", 13 , FontStyle.Regular, GraphicsUnit.Millimeter);
            System.Drawing.Font small = new System.Drawing.Font("Rubik", 12 , FontStyle.Regular, GraphicsUnit.Millimeter);
            System.Drawing.Font currency = new System.Drawing.Font("Rubik", 20 , FontStyle.Bold, GraphicsUnit.Millimeter);
            System.Drawing.Font smallerAlb = new System.Drawing.Font("Rubik", 14 , FontStyle.Bold, GraphicsUnit.Millimeter);
            System.Drawing.Font settings = new System.Drawing.Font("Rubik", 10 , FontStyle.Regular, GraphicsUnit.Millimeter);
			int fontSizeDelivery = printer.LetterDimensionValue.Equals(60d) ? 15 : 21;

            double orderTotalSum = 0;
            // defaultOffset is the y of the header row. When the caller passes 0, the item list
            // starts 45 below it, at 95.
            float defaultOffset = 50;
            if (offset == 0)
            {
                offset = 45 + defaultOffset;
            }

            // left and right bound every separator rule. defaultHeight also serves as the indent
            // for names when quantities print on the left, and extraHeigth is the base row step
            // from which the 15 and 20 steps are derived.
            float left = 5;
            float defaultHeight = 25;
            float right = 280;
            float extraHeigth = 35;
            // Only the kitchen ticket gets the localized title with the order number at the top;
            // on the bill the number is drawn next to the table label instead.
            if (!printTotal)
            {
                e.Graphics.DrawString(_posConfig.Localizator.Get("Porosi", _posConfig.LanguageCode), currency, Brushes.Black, left - 3, -6);
                e.Graphics.DrawString(" #" + salesOrder.Number, currency, Brushes.Black, left + 105, -6);
            }
            // A delivery order gets a 35 by 35 black box with a white letter, then the table
            // number if a table is set. The next branch does the same with a different letter.
            if (salesOrder.DeliveryType == DeliveryType.Delivery)
            {
                e.Graphics.FillRectangle(Brushes.Black, left, defaultOffset, 35, 35);
                e.Graphics.DrawString("D", productNameSmall, Brushes.White, 4, defaultOffset - 1);
                e.Graphics.DrawString(salesOrder.Table != null ? salesOrder.Table.Number.ToString() : "", productNameSmall, Brushes.Black, 35, defaultOffset - 1);
                if (printTotal)
                {
                    // The order number and staff name start at 30 plus the measured width of the
                    // table number, shifted by -4 with a table and by +9 without. With no table an
                    // empty string is measured, so the text starts at 39.
                    e.Graphics.DrawString("#" + salesOrder.Number, productNameSmaller1, Brushes.Black, 30 + (salesOrder.Table != null ? -4 : 9) + e.Graphics.MeasureString(salesOrder.Table != null ? salesOrder.Table.Number.ToString() : "", productNameSmall).Width, defaultOffset - 3);
                }
                e.Graphics.DrawString(salesOrder.Employee.Name, price, Brushes.Black, 30 + (salesOrder.Table != null ? -4 : 9) + e.Graphics.MeasureString(salesOrder.Table != null ? salesOrder.Table.Number.ToString() : "", productNameSmall).Width, defaultOffset + 18);
            }
            else if (salesOrder.DeliveryType == DeliveryType.Wolt)
            {
                e.Graphics.FillRectangle(Brushes.Black, left, defaultOffset, 35, 35);
                e.Graphics.DrawString("M", productNameSmall, Brushes.White, 4, defaultOffset - 1);
                e.Graphics.DrawString(salesOrder.Table != null ? salesOrder.Table.Number.ToString() : "", productNameSmall, Brushes.Black, 35, defaultOffset - 1);
                if (printTotal)
                {
                    e.Graphics.DrawString("#" + salesOrder.Number, productNameSmaller1, Brushes.Black, 30 + (salesOrder.Table != null ? -4 : 9) + e.Graphics.MeasureString(salesOrder.Table != null ? salesOrder.Table.Number.ToString() : "", productNameSmall).Width, defaultOffset - 3);
                }
                e.Graphics.DrawString(salesOrder.Employee.Name, price, Brushes.Black, 30 + (salesOrder.Table != null ? -4 : 9) + e.Graphics.MeasureString(salesOrder.Table != null ? salesOrder.Table.Number.ToString() : "", productNameSmall).Width, defaultOffset + 18);
            }
            else
            {
                // Dine-in orders show the table letter, or T when the letter is empty, followed by
                // the number. With no table an empty string is drawn.
                e.Graphics.DrawString(salesOrder.Table != null ? (!string.IsNullOrEmpty(salesOrder.Table.Letter) ? salesOrder.Table.Letter : "T") + salesOrder.Table.Number.ToString() : "", currency, Brushes.Black, left - 3, defaultOffset - 15);
                // The measured label ends with a space, and the order number is placed 15 units
                // past its end.
                float width = e.Graphics.MeasureString(salesOrder.Table != null ? ((salesOrder.Table.Letter != null ? salesOrder.Table.Letter : "T") + salesOrder.Table.Number.ToString() + " ") : "", currency).Width;
                if (printTotal)
                {
                    e.Graphics.DrawString(" #" + salesOrder.Number, productNameSmaller1, Brushes.Black, left - 3 + width + 15, defaultOffset - 9);
                }
                // Get the substrings that fit within the desired width
                var wrappedLines = GetSubstrings(salesOrder.Employee.Name, 170, e.Graphics, price);

                float lineOffset = defaultOffset + 17;
                foreach (string line in wrappedLines)
                {
                    // Draw the line at the appropriate position
                    e.Graphics.DrawString(line, price, Brushes.Black, left, lineOffset);
                    lineOffset += line.Split('\n').Length * 17;
                }
                // Only extra wrapped lines push the list down. One line leaves lineOffset at 84,
                // which equals defaultOffset + 34 and adds 0; two lines end at 101 and add 17.
                offset += lineOffset - (defaultOffset + 34);
            }
            DateTime currentDateTime = DateTime.Now;
            // Printers 80 or wider show the date and time in the header at x 195. Narrower
            // printers print them at the bottom instead, so each ticket shows the timestamp once.
            if (printer.LetterDimensionValue >= 80)
            {
                // Day and month are zero-padded by a length check, and a four-digit year keeps its
                // last two digits, giving dd-MM-yy. The line below gives HH:mm on a 24-hour clock.
                e.Graphics.DrawString(
                (currentDateTime.Date.Day.ToString().Length > 1 ? currentDateTime.Date.Day.ToString() : "0" + currentDateTime.Date.Day.ToString()) +
                "-" +
                (currentDateTime.Date.Month.ToString().Length > 1 ? currentDateTime.Month.ToString() : "0" + currentDateTime.Month.ToString()) +
                "-" +
                currentDateTime.Year.ToString().Remove(0, 2),
                small,
                Brushes.Black,
                195,
                defaultOffset - 3);
                e.Graphics.DrawString(
                (currentDateTime.Hour.ToString().Length > 1 ? currentDateTime.Hour.ToString() : "0" + currentDateTime.Hour.ToString())
                + ":"
                + (currentDateTime.Minute.ToString().Length > 1 ? currentDateTime.Minute.ToString() : "0" + currentDateTime.Minute.ToString()),
                small,
                Brushes.Black,
                195,
                defaultOffset + 15);
            }
            // Adds 15 before the first row.
            offset += extraHeigth - 20;
            // ids collects every item handled in the first pass, children included, so the second
            // pass does not print them again. categoryId holds the category of the previous
            // second-pass row.
            List<Guid> ids = new List<Guid>();
            Guid? categoryId = null;
            List<SalesOrderItem> firstRoundItems = new List<SalesOrderItem>();
            // The first pass takes combo parents of type Initial, and selects nothing when
            // excludeCompoundParent is true. Without course splitters they sort by category order,
            // then by larger quantity; with course splitters they sort by IndexNumber, and the
            // bill also drops zero-priced parents.
            if(!configuration.CourseSpliters)
            {
                firstRoundItems = items
                       .Where(k => k.Product.IsCombo && k.Product.ProductType == ProductType.Initial && !excludeCompoundParent)
                       .OrderBy(k => k.Product.Category.Order)
                       .ThenByDescending(k => k.Quantity)
                       .ToList();
            }
            else if(configuration.CourseSpliters && !printTotal)
            {
                firstRoundItems = items
                      .Where(k => k.Product.IsCombo && k.Product.ProductType == ProductType.Initial && !excludeCompoundParent)
                      .OrderBy(k => k.IndexNumber)
                      .ToList();
            }
            else if(configuration.CourseSpliters && printTotal)
            {
                firstRoundItems = items
                       .Where(k => k.Product.IsCombo && k.Product.ProductType == ProductType.Initial && k.PricePerUnit != 0 && !excludeCompoundParent)
                       .OrderBy(k => k.IndexNumber)
                       .ToList();
            }
            foreach (var item in firstRoundItems)
            {
                // The id is recorded before the product lookup. A parent whose product is missing
                // from products is therefore skipped by both passes and adds nothing to the total.
                ids.Add(item.Id);
                Product? product = products.Where(k => k.Id == item.ProductId).FirstOrDefault();
                if (product != null)
                {
                    // The children are the items whose ComboParentId is this parent's id.
                    List<SalesOrderItem> compoundChildItems = items.Where(g => g.ComboParentId == item.Id).ToList();
                    // A thin rule separates a row from a previous row of the same category, and a
                    // 5-wide rule marks a change of category. categoryId is assigned only in the
                    // second pass.
                    if (categoryId != null && categoryId.Equals(product.CategoryId.Value))
                        e.Graphics.DrawLine(Pens.Black, left, offset - 10, right, offset - 10);
                    else
                        e.Graphics.DrawLine(new Pen(Color.Black, 5), left, offset - 10, right, offset - 10);
                    if (!isMultiCombo)
                    {
                        // The name is centred between the start column and right. The start column
                        // is defaultHeight on a kitchen ticket that prints quantities on the left,
                        // otherwise left. With left 5 and right 280 the midpoint is 142.5, from
                        // which half the measured name width is subtracted.
                        e.Graphics.DrawString(product.Name, new System.Drawing.Font("Rubik", 11 , FontStyle.Bold, GraphicsUnit.Millimeter), Brushes.Black, ((configuration.PrintQuantityOnTheLeftSide && printTotal == false ? defaultHeight : left) + right) / 2 - e.Graphics.MeasureString(product.Name, productSmallQuantity1).Width / 2, offset);
                        if (printTotal)
                        {
                            if (configuration.PrintQuantityOnTheLeftSide)
                            {
                                // Bill rows read quantity x price plus the currency symbol, padded
                                // to LetterDimensionValue - 15 characters, which is 65 on an 80
                                // printer. The ".00" is removed, so 12.00 prints as 12 while 12.50
                                // stays as it is. PadRight keeps the text in the left column and
                                // PadLeft pushes it right.
                                e.Graphics.DrawString(((item.Quantity - item.LastQuantity).ToString() + " x " + string.Format("{0:n}", item.PricePerUnit).Replace(".00", "") + configuration.Country.CurrencySymbol.ToString()).PadRight((int)printer.LetterDimensionValue - 15), order, Brushes.Black, configuration.PrintQuantityOnTheLeftSide ? defaultHeight : left, offset);
                            }
                            else
                            {
                                e.Graphics.DrawString(((item.Quantity - item.LastQuantity).ToString() + " x " + string.Format("{0:n}", item.PricePerUnit).Replace(".00", "") + configuration.Country.CurrencySymbol.ToString()).PadLeft((int)printer.LetterDimensionValue - 15), order, Brushes.Black, left, offset);
                            }
                        }
                        offset += extraHeigth - 15;
                        foreach (var subItem in compoundChildItems)
                        {
                            ids.Add(subItem.Id);
                            // A child prints only when its quantity times the parent's Quantity
                            // differs from its quantity times LastQuantity. That happens when the
                            // child quantity is non-zero and the parent's Quantity differs from
                            // LastQuantity.
                            if (subItem.Quantity * item.Quantity != subItem.Quantity * item.LastQuantity)
                            {
                                // The child's name comes from the Product objects inside items,
                                // not from products.
                                Product? childProduct = items.Select(g => g.Product).Where(k => k.Id == subItem.ProductId).FirstOrDefault();
                                e.Graphics.DrawString(childProduct.Name, order, Brushes.Black, left, offset);
                                // On the kitchen ticket a comment prints whenever it is present.
                                // On the bill it prints only when OrderTotalNonFiscalItemComment
                                // is set. Because && binds tighter than ||, the right-hand group
                                // reads as (present and flag) and printTotal.
                                if (!(string.IsNullOrEmpty(subItem.Description) || printTotal == true) || (!string.IsNullOrEmpty(subItem.Description) && configuration.OrderTotalNonFiscalItemComment) && printTotal == true)
                                {
                                    var wrappedLines = GetSubstrings(" - " + subItem.Description, 250, e.Graphics, productSmallQuantity);
                                    offset += extraHeigth - 20;
                                    foreach (string line in wrappedLines)
                                    {
                                        // Draw the line at the appropriate position
                                        e.Graphics.DrawString(line, productSmallQuantity, Brushes.LightGray, configuration.PrintQuantityOnTheLeftSide && printTotal == false ? defaultHeight : left, offset);
                                        offset += line.Split('\n').Length * (extraHeigth - 20);
                                    }
                                }
                                // Each drawn child moves down 35 after its name and any comment
                                // lines.
                                offset += extraHeigth;
                            }
                        }
                        if (printTotal == false)
                        {
                            // The large kitchen quantity is drawn after the children and lifted
                            // back into the block at offset - (int)(35 * (n + 1) / 2) - 35. With
                            // two children that is offset - 52 - 35. PadLeft(34) pushes the number
                            // toward the right edge.
                            e.Graphics.DrawString((item.Quantity - item.LastQuantity).ToString().PadLeft(34), productNameSmaller, Brushes.Black, left, offset - (int)(extraHeigth * (compoundChildItems.Count + 1) / 2) - extraHeigth);
                        }
                    }
                    else
                    {
                        // In the multi-combo layout the name starts at left on the bill. On a
                        // kitchen ticket with quantities on the left it starts at 25, or at 50
                        // when the quantity text is longer than two characters.
                        e.Graphics.DrawString(product.Name, new System.Drawing.Font("Rubik", 11 , FontStyle.Bold, GraphicsUnit.Millimeter), Brushes.Black, configuration.PrintQuantityOnTheLeftSide && printTotal == false ? ((item.Quantity - item.LastQuantity).ToString().Length > 2 ? defaultHeight + 25 : defaultHeight) : left, offset);
                        if (printTotal == false)
                        {
                            if (configuration.PrintQuantityOnTheLeftSide)
                            {
                                // The quantity is padded to LetterDimensionValue - 25 characters,
                                // which is 55 on an 80 printer. It is drawn at left - 5 so it sits
                                // in the left column ahead of the indented name.
                                e.Graphics.DrawString((item.Quantity - item.LastQuantity).ToString().PadRight((int)printer.LetterDimensionValue - 25), productName, Brushes.Black, left - 5, offset);
                            }
                            else
                            {
                                e.Graphics.DrawString((item.Quantity - item.LastQuantity).ToString().PadLeft((int)printer.LetterDimensionValue - 25), productName, Brushes.Black, left, offset);
                            }
                        }
                        else
                        {
                            e.Graphics.DrawString(((item.Quantity - item.LastQuantity).ToString() + " x " + string.Format("{0:n}", item.PricePerUnit).Replace(".00", "") + configuration.Country.CurrencySymbol.ToString()).PadLeft((int)printer.LetterDimensionValue - 15), order, Brushes.Black, left, offset);
                        }
                        string description = "";
                        offset += 15;
                        foreach (var subItem in compoundChildItems)
                        {
                            ids.Add(subItem.Id);
                            if (subItem.Quantity * item.Quantity != subItem.Quantity * item.LastQuantity)
                            {
                                Product? childProduct = items.Select(g => g.Product).Where(k => k.Id == subItem.ProductId).FirstOrDefault();
                                // The children are joined into one text block of name xN lines,
                                // where N is the child quantity divided by the parent quantity. A
                                // child with quantity 4 under a parent with quantity 2 prints x2.
                                description = description + childProduct.Name + " x" + (subItem.Quantity / item.Quantity).ToString() + Environment.NewLine;
                                // The child's own comment follows its line, and only for children
                                // that are drawn.
                                if (!(subItem.Description.IsNullOrEmpty() || printTotal == true) || (!subItem.Description.IsNullOrEmpty() && configuration.OrderTotalNonFiscalItemComment) && printTotal == true)
                                {
                                    description = description + " - " + subItem.Description + Environment.NewLine;
                                }
                            }
                        }
                        // The joined block starts 30 below the name (15 + 15) and is drawn light
                        // gray, wrapped at 250.
                        offset += extraHeigth - 20;
                        // Get the substrings that fit within the desired width
                        var wrappedLines = GetSubstrings(description, 250, e.Graphics, productSmallQuantity);

                        foreach (string line in wrappedLines)
                        {
                            // Draw the line at the appropriate position
                            e.Graphics.DrawString(line, productSmallQuantity, Brushes.LightGray, configuration.PrintQuantityOnTheLeftSide && printTotal == false ? defaultHeight : left, offset);
                            offset += line.Split('\n').Length * (extraHeigth - 20);
                        }
                        // This takes back 20 of the last line step before the common 35 row step
                        // below.
                        offset -= 20;
                    }
                    // The total uses the parent's full Quantity times PricePerUnit, not Quantity -
                    // LastQuantity. Child prices are not added anywhere, because their ids keep
                    // them out of the second pass.
                    orderTotalSum += item.Quantity * item.PricePerUnit;
                    offset += extraHeigth;
                }
            }
            IEnumerable<SalesOrderItem> secondRoundItems = new List<SalesOrderItem>();
            if(!configuration.CourseSpliters)
            {
                // The second pass takes every item not yet drawn that is not a combo. It sorts by
                // category order, then by category id so categories with equal order stay grouped,
                // then by larger quantity. With course splitters it sorts by IndexNumber, and the
                // bill also drops zero-priced items.
                secondRoundItems = items
                    .Where(k => !ids.Contains(k.Id) && !k.Product.IsCombo)
                    .OrderBy(k => k.Product.Category.Order)
                    .ThenBy(k => k.Product.CategoryId)
                    .ThenByDescending(k => k.Quantity);
            }
            else if(configuration.CourseSpliters && !printTotal)
            {
                secondRoundItems = items
                    .Where(k => !ids.Contains(k.Id) && !k.Product.IsCombo)
                    .OrderBy(k => k.IndexNumber);
            }
            else if(configuration.CourseSpliters && printTotal)
            {
                secondRoundItems = items
                    .Where(k => !ids.Contains(k.Id) && !k.Product.IsCombo  && !(k.PricePerUnit == 0))
                    .OrderBy(k => k.IndexNumber);
            }
            // The query runs once here, before drawing starts.
            secondRoundItems = secondRoundItems.ToList();
            List<SalesOrderItem> serviceFeeItems = new List<SalesOrderItem>();
            foreach (SalesOrderItem item in secondRoundItems)
            {
                // The product is looked up in products first and falls back to the item's own
                // Product.
                Product? product = products.Where(k => k.Id == item.ProductId).FirstOrDefault();
                if (product == null)
                {
                    product = item.Product;
                }
                // Items whose product has a ServiceFee are not drawn or summed in this loop. The
                // bill prints them after the list, and the kitchen ticket leaves them out.
                if (product.ServiceFee != null)
                {
                    serviceFeeItems.Add(item);
                }
                else
                {
                    // A product flagged CourseSpliter prints only its name in bold as a course
                    // heading, with no rule and no quantity. It is still summed, its comment can
                    // still print, and it still sets categoryId.
                    if (item.Product.CourseSpliter.HasValue && item.Product.CourseSpliter.Value)
                    {
                        e.Graphics.DrawString(product.Name, productSmallQuantity1, Brushes.Black, left, offset);
                    }
                    else
                    {
                        // In course-splitter mode no thick rule is drawn on a category change, so
                        // only same-category rows get a separator.
                        if (categoryId != null && categoryId.Equals(product.CategoryId.Value))
                            e.Graphics.DrawLine(Pens.Black, left, offset - 10, right, offset - 10);
                        else if (!configuration.CourseSpliters)
                        {
                            e.Graphics.DrawLine(new Pen(Color.Black, 5), left, offset - 10, right, offset - 10);
                        }
                        e.Graphics.DrawString(product.Name, order, Brushes.Black, configuration.PrintQuantityOnTheLeftSide && printTotal == false ? ((item.Quantity - item.LastQuantity).ToString().Length > 2 ? defaultHeight + 25 : defaultHeight) : left, offset);
                        if (printTotal == false)
                        {
                            if (configuration.PrintQuantityOnTheLeftSide)
                            {
                                e.Graphics.DrawString((item.Quantity - item.LastQuantity).ToString().PadRight((int)printer.LetterDimensionValue - 25), productName, Brushes.Black, left - 5, offset - 5);
                            }
                            else
                            {
                                e.Graphics.DrawString((item.Quantity - item.LastQuantity).ToString().PadLeft((int)printer.LetterDimensionValue - 25), productName, Brushes.Black, left, offset - 5);
                            }
                        }
                        else
                        {
                            // Products with DynamicQuantityFlag also show the line total, for
                            // example 3 x 2.50=7.50. The Replace runs over the whole price=total
                            // text, so 2.00=6.00 becomes 2=6.
                            if (product.DynamicQuantityFlag == true)
                            {
                                e.Graphics.DrawString(
                                    ((item.Quantity - item.LastQuantity).ToString()
                                     + " x " +
                                     (string.Format("{0:n}", item.PricePerUnit).Replace(".00", "")
                                     + "="
                                     + string.Format("{0:n}", (item.Quantity - item.LastQuantity) * item.PricePerUnit))
                                     .Replace(".00", "") + configuration.Country.CurrencySymbol).PadLeft((int)printer.LetterDimensionValue - 25), order, Brushes.Black, left, offset - (product.IsCombo ? 5 : 0));
                            }
                            else
                            {
                                e.Graphics.DrawString(((item.Quantity - item.LastQuantity).ToString() + " x " + string.Format("{0:n}", item.PricePerUnit).Replace(".00", "") + configuration.Country.CurrencySymbol.ToString()).PadLeft((int)printer.LetterDimensionValue - 15), order, Brushes.Black, left, offset - (product.IsCombo ? 5 : 0));
                            }
                        }
                    }

                    // The full Quantity is summed here as well, whatever was printed as the
                    // difference.
                    orderTotalSum += item.Quantity * item.PricePerUnit;
                    if (!(string.IsNullOrEmpty(item.Description) || printTotal == true) || (!string.IsNullOrEmpty(item.Description) && configuration.OrderTotalNonFiscalItemComment) && printTotal == true)
                    {
                        var wrappedLines = GetSubstrings(item.Description, 250, e.Graphics, productSmallQuantity);
                        offset += extraHeigth - 20;
                        foreach (string line in wrappedLines)
                        {
                            e.Graphics.DrawString(line, productSmallQuantity, Brushes.LightGray, configuration.PrintQuantityOnTheLeftSide && printTotal == false ? defaultHeight : left, offset);
                            offset += line.Split('\n').Length * (extraHeigth - 20);
                        }
                        // This takes back 20 of the last line step, as in the combo block.
                        offset -= 20;
                    }
                    offset += extraHeigth;
                    // categoryId is copied from product.CategoryId.Value, so every second-pass
                    // product except service fees needs a category.
                    categoryId = new Guid(product.CategoryId.Value.ToString());
                }
            }
            if (printTotal == true)
            {
                // With more than one fee, a single row shows the last fee's product name and the
                // sum of the PricePerUnit values, with quantities ignored. Fees of 50 and 30 print
                // one row of 80.
                if (serviceFeeItems.Count > 1)
                {
                    var totSum = 0.0;
                    SalesOrderItem lastItem = new SalesOrderItem();
                    foreach (var item in serviceFeeItems)
                    {
                        totSum = totSum + item.PricePerUnit;
                        lastItem = item;
                    }
                    orderTotalSum += totSum;
                    e.Graphics.DrawLine(Pens.Black, left, offset - 10, right, offset - 10);
                    e.Graphics.DrawString(lastItem.Product.Name, order, Brushes.Black, left, offset);
                    e.Graphics.DrawString((string.Format("{0:n}", totSum).Replace(".00", "") + configuration.Country.CurrencySymbol).PadLeft((int)printer.LetterDimensionValue - 15), order, Brushes.Black, left, offset);
                    offset += extraHeigth;
                }
                else if (serviceFeeItems.Count == 1)
                {
                    var serviceFee = serviceFeeItems.FirstOrDefault();
                    e.Graphics.DrawLine(Pens.Black, left, offset - 10, right, offset - 10);
                    e.Graphics.DrawString(serviceFee.Product.Name, order, Brushes.Black, left, offset);
                    e.Graphics.DrawString((string.Format("{0:n}", serviceFee.PricePerUnit).Replace(".00", "") + configuration.Country.CurrencySymbol).PadLeft((int)printer.LetterDimensionValue - 15), order, Brushes.Black, left, offset);
                    orderTotalSum += serviceFee.PricePerUnit;
                    offset += extraHeigth;
                }
            }
            // A thick rule closes the list on every page, kitchen or bill.
            e.Graphics.DrawLine(new Pen(Color.Black, 5), left, offset - 10, right, offset - 10);
            // The caller's TotalSum is added here, before any fee is computed, so the card fee
            // applies to it too.
            orderTotalSum = orderTotalSum + TotalSum;
            // Totals print only on the bill, and only when the HasMorePages parameter is false.
            if(printTotal && !HasMorePages)
            {
                // The discount percentage is read from the first item's VoucherValue and shown
                // only when it is non-zero.
                var voucherValue = (items.FirstOrDefault().VoucherValue ?? 0);
                if (voucherValue != 0)
                {
                    e.Graphics.DrawString(_posConfig.Localizator.Get("Zbritja", _posConfig.LanguageCode) + ": " + string.Format("{0:n}", voucherValue).Replace(".00", "") + " %", small, Brushes.Black, 5, offset);
                    offset += 25;
                    if (configuration.Country.Code == "AL" && salesOrder.Payment.PaymentMethod == PaymentMethod.Card && configuration.CardPaymentFee != null && configuration.CardPaymentFee > 0)
                    {
                        // The card fee is a percentage of the running total. A total of 1000 with
                        // a fee of 2 adds 20 and prints a total of 1020.
                        var cardFee = orderTotalSum * configuration.CardPaymentFee.Value / 100;
                        orderTotalSum += cardFee;
                        e.Graphics.DrawString("Tarife bankare: " + string.Format("{0:n}", configuration.CardPaymentFee).Replace(".00", "") + " % | " + cardFee.ToString() + " " + configuration.Country.CurrencySymbol, small, Brushes.Black, 5, offset);
                        offset += 25;
                    }
                    e.Graphics.DrawString(_posConfig.Localizator.Get("Totali", _posConfig.LanguageCode) + ": " + string.Format("{0:n}", orderTotalSum).Replace(".00", "") + " " + configuration.Country.CurrencySymbol, smallerAlb, Brushes.Black, 5, offset);
                    // A second total line divides by CurrencyExchange and adds a euro sign 25
                    // below. A total of 1000 with a rate of 100 shows 10 €. A rate of 1, 0 or null
                    // skips the line.
                    if (configuration.CurrencyExchange != null && configuration.CurrencyExchange > 0 && configuration.CurrencyExchange != 1)
                    {
                        e.Graphics.DrawString("              " + string.Format("{0:n}", orderTotalSum / configuration.CurrencyExchange).Replace(".00", "") + " €", smallerAlb, Brushes.Black, 5, offset + 25);
                        offset += 25;
                    }
                    // AL bills end with FiscalExtraMessage wrapped at 300 in light gray, moving
                    // down 15 for each line piece.
                    if (configuration.Country.Code == "AL")
                    {
                        offset += 30;
                        List<string> footerNote = GetSubstrings(configuration.FiscalExtraMessage, 300, e.Graphics, new System.Drawing.Font("Rubik", 10 , FontStyle.Bold, GraphicsUnit.Millimeter));
                        foreach (var line in footerNote)
                        {
                            e.Graphics.DrawString(line, new System.Drawing.Font("Rubik", 10 , FontStyle.Bold, GraphicsUnit.Millimeter), Brushes.LightGray, left, offset);
                            offset += line.Split('\n').Length * 15;
                        }
                    }

                }
                else
                {
                    // Without a discount the card fee line is followed by a 50 gap instead of the
                    // 25 used above.
                    if (configuration.Country.Code == "AL" && salesOrder.Payment.PaymentMethod == PaymentMethod.Card && configuration.CardPaymentFee != null && configuration.CardPaymentFee > 0)
                    {
                        var cardFee = orderTotalSum * configuration.CardPaymentFee.Value / 100;
                        orderTotalSum += cardFee;
                        e.Graphics.DrawString("Tarife bankare: " + string.Format("{0:n}", configuration.CardPaymentFee).Replace(".00", "") + " % | " + cardFee.ToString() + " " + configuration.Country.CurrencySymbol, small, Brushes.Black, 5, offset);
                        offset += 50;
                    }
                    e.Graphics.DrawString(_posConfig.Localizator.Get("Totali", _posConfig.LanguageCode) + ": " + string.Format("{0:n}", orderTotalSum).Replace(".00", "") + " " + configuration.Country.CurrencySymbol, smallerAlb, Brushes.Black, 5, offset);
                    if (configuration.CurrencyExchange != null && configuration.CurrencyExchange > 0 && configuration.CurrencyExchange != 1)
                    {
                        e.Graphics.DrawString("                " + string.Format("{0:n}", orderTotalSum / configuration.CurrencyExchange).Replace(".00", "") + " €", smallerAlb, Brushes.Black, 5, offset + 25);
                        offset += 25;
                    }
                    if (configuration.Country.Code == "AL")
                    {
                        offset += 30;
                        List<string> footerNote = GetSubstrings(configuration.FiscalExtraMessage, 300, e.Graphics, new System.Drawing.Font("Rubik", 10 , FontStyle.Bold, GraphicsUnit.Millimeter));
                        foreach (var line in footerNote)
                        {
                            e.Graphics.DrawString(line, new System.Drawing.Font("Rubik", 10 , FontStyle.Bold, GraphicsUnit.Millimeter), Brushes.LightGray, left, offset);
                            offset += line.Split('\n').Length * 15;
                        }
                    }
                }
                // A NonCash payment shows a large localized label with the payment description
                // below it. Otherwise the staff label appears, but only when StaffFlag is true.
                if (salesOrder.Payment.PaymentMethod == PaymentMethod.NonCash)
                {
                    e.Graphics.DrawString(_posConfig.Localizator.Get("Pa pagese", _posConfig.LanguageCode), productNameSmall, Brushes.Black, 35, offset + 70);
                    e.Graphics.DrawString(salesOrder.Payment.Description, small, Brushes.Black, 5, offset + 110);
                }
                else if (salesOrder.StaffFlag != null && salesOrder.StaffFlag == true)
                {
                    e.Graphics.DrawString(_posConfig.Localizator.Get("Staf", _posConfig.LanguageCode), productNameSmall, Brushes.Black, 100, offset + 70);
                }
            }
            else
            {
                // On the kitchen ticket the staff label shows when either the isStaff argument or
                // the order's StaffFlag is true.
                if(isStaff == true || (salesOrder.StaffFlag != null && salesOrder.StaffFlag == true))
                {
                    e.Graphics.DrawString(_posConfig.Localizator.Get("Staf", _posConfig.LanguageCode), productNameSmall, Brushes.Black, 100, offset + 70);
                }
            }

            // Delivery orders that have a client get the name, the phone, and the address plus any
            // AdditionalRequest. The address block is wrapped at 250 and drawn light gray.
            if (salesOrder.DeliveryType == DeliveryType.Delivery && salesOrder.DeliveryClient != null)
            {
                offset += 25;
                e.Graphics.DrawString(salesOrder.DeliveryClient.Name, settings, Brushes.Black, left, offset + 30);
                e.Graphics.DrawString(salesOrder.DeliveryClient.Telephone, settings, Brushes.Black, 4, offset + 45);
                var wrappedLines = GetSubstrings(salesOrder.DeliveryClient.Address + Environment.NewLine + (salesOrder.DeliveryClient.AdditionalRequest != null ? salesOrder.DeliveryClient.AdditionalRequest : ""), 250, e.Graphics, productSmallQuantity);
                offset += 60;
                foreach (string line in wrappedLines)
                {
                    e.Graphics.DrawString(line, productSmallQuantity, Brushes.LightGray, left, offset);
                    offset += line.Split('\n').Length * 15;
                }
                // Narrow printers print the date and time here, because they skipped the header
                // timestamp.
                if (printer.LetterDimensionValue < 80)
                {
                    e.Graphics.DrawString(
                    (currentDateTime.Date.Day.ToString().Length > 1 ? currentDateTime.Date.Day.ToString() : "0" + currentDateTime.Date.Day.ToString()) +
                    "-" +
                    (currentDateTime.Date.Month.ToString().Length > 1 ? currentDateTime.Month.ToString() : "0" + currentDateTime.Month.ToString()) +
                    "-" +
                    currentDateTime.Year.ToString().Remove(0, 2),
                    small,
                    Brushes.Black,
                    70,
                    offset + 10);
                    e.Graphics.DrawString(
                    (currentDateTime.Hour.ToString().Length > 1 ? currentDateTime.Hour.ToString() : "0" + currentDateTime.Hour.ToString())
                    + ":"
                    + (currentDateTime.Minute.ToString().Length > 1 ? currentDateTime.Minute.ToString() : "0" + currentDateTime.Minute.ToString()),
                    small,
                    Brushes.Black,
                    70,
                    offset + 26);
                    offset += 42;
                }
            }
            else
            {
                // For other orders on narrow printers the timestamp goes 40 and 56 below the
                // current offset.
                if (printer.LetterDimensionValue < 80)
                {
                    e.Graphics.DrawString(
                    (currentDateTime.Date.Day.ToString().Length > 1 ? currentDateTime.Date.Day.ToString() : "0" + currentDateTime.Date.Day.ToString()) +
                    "-" +
                    (currentDateTime.Date.Month.ToString().Length > 1 ? currentDateTime.Month.ToString() : "0" + currentDateTime.Month.ToString()) +
                    "-" +
                    currentDateTime.Year.ToString().Remove(0, 2),
                    small,
                    Brushes.Black,
                    70,
                    offset + 40);
                    e.Graphics.DrawString(
                    (currentDateTime.Hour.ToString().Length > 1 ? currentDateTime.Hour.ToString() : "0" + currentDateTime.Hour.ToString())
                    + ":"
                    + (currentDateTime.Minute.ToString().Length > 1 ? currentDateTime.Minute.ToString() : "0" + currentDateTime.Minute.ToString()),
                    small,
                    Brushes.Black,
                    70,
                    offset + 56);
                    offset += 72;
                }
            }

            // Bills in the sq language get the localized NonFiscalInfo text at x 100. The next
            // condition draws the same text at the same place when the country is not ME.
            if (_posConfig.LanguageCode.ToLower().Equals("sq") & printTotal == true)
            {
                e.Graphics.DrawString(_posConfig.Localizator.Get("NonFiscalInfo", _posConfig.LanguageCode), productQuantity, Brushes.Black, 100, offset + 60);
            }

            // Because & binds tighter than &&, this reads as language is sq && (country is not ME
            // & printTotal).
            if (_posConfig.LanguageCode.ToLower().Equals("sq") && _posConfig.CountryCode.ToLower() != "me" & printTotal == true)
            {
                e.Graphics.DrawString(_posConfig.Localizator.Get("NonFiscalInfo", _posConfig.LanguageCode), productQuantity, Brushes.Black, 100, offset + 60);
            }
            // ME bills get the NRB label with the fiscal number, and below it a QR code of fixed
            // text at high error correction, drawn 100 below the current offset.
            if (_posConfig.CountryCode.ToLower().Equals("me") & printTotal == true)
            {
                e.Graphics.DrawString(_posConfig.Localizator.Get("NRB", _posConfig.LanguageCode) + " : " + configuration.FiscalNumber, productQuantity, Brushes.Black, left, offset + 80);
                QrCode qrdata = QrCode.EncodeText("Thank You for Visiting!", QrCode.Ecc.High);
                e.Graphics.DrawImage(qrdata.ToBitmap(3, 0), new Point((int)left + 85, (int)(offset + 100)));
            }
            // With fewer than two items, a 2 mm dot is drawn 50 further down, so the drawn area
            // reaches past the last content.
            if (items.Count() < 2)
            {
                offset += 50;
                e.Graphics.DrawString("                                  .", new System.Drawing.Font("Rubik", 2, FontStyle.Regular, GraphicsUnit.Millimeter), Brushes.Black, left, offset);
            }

            // The page is always the last one, so printing ends after this call.
            e.HasMorePages = false;
        }
    }
}
