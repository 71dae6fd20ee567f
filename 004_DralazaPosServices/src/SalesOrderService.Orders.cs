/*
 * Draws a single-page delivery coupon for a sales order onto a System.Drawing print page, and
 * exposes sales order queries and commands, most of which pass their arguments straight to the
 * injected repository. The coupon routine stacks a venue header, an order number and timestamp,
 * the delivery client block, the item lines with their combo sub-items, and the VAT and total
 * figures. It moves one vertical cursor down the page as it goes, and it uses GetSubstrings to
 * wrap product names to a measured width. VerifyPaymentTransactions and deleteTransaction call the
 * Paysera or Swinto clients using credentials held in the shared _posConfig, and the Swinto path
 * writes its refreshed token back there.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Helpers;
using Dralaza.Pos.Services.Contracts;

namespace Dralaza.Pos.Services
{
    public partial class SalesOrderService : ISalesOrderService
    {
        /// <summary>
        /// The header block advances its own cursor, initialOffset, while the item section uses
        /// offset, so the two sections are positioned independently. The printed VAT and total come
        /// from the order's stored VatAmount and Total, not from summing the lines.
        /// </summary>
        private void printDocument_DeliveryCouponSwiss(
            object sender, 
            PrintPageEventArgs e, 
            SalesOrder salesOrder, 
            Printer printer, 
            IEnumerable<SalesOrderItem> items, 
            IEnumerable<Product> products, 
            bool excludeCompoundParent, 
            List<ProductItem> allCompoundProducts1, 
            PosConfiguration configuration, 
            bool printTotal, 
            bool isMultiCombo, 
            bool isStaff = false, 
            float offset= 0, 
            bool HasMorePages = false,
            double TotalSum = 0)
        {
            var font = new Font("Rubik", 10, FontStyle.Regular, GraphicsUnit.Point);
            var fontProd = new Font("Rubik", 9, _posConfig.printRegular ? FontStyle.Regular : FontStyle.Italic, GraphicsUnit.Point);
            var fontProdBold = new Font("Rubik", 9, FontStyle.Bold, GraphicsUnit.Point);
            var fontHeader = new Font("Rubik", 14, FontStyle.Bold, GraphicsUnit.Point);
            var fontHeaderLarge = new Font("Rubik", 24, FontStyle.Bold, GraphicsUnit.Point);
            double total_price = 0;

            float initialOffset = 50;
            // The item cursor starts at 145 (95 + 50) whatever value is passed in; the separator
            // below the header is drawn at 155, and the items begin at 295 after the += 150 below.
            offset = 95 + initialOffset;

            float startPaper = 5;    
            float endPaper = 280;
            int padding = 80;
            float lineSpacing = 25;

            // A missing delivery client is replaced by an empty instance, so each of its null
            // fields prints as an empty string.
            var deliveryClient = salesOrder.DeliveryClient != null ? salesOrder.DeliveryClient : new();
            var date = salesOrder.SalesDay.HasValue ? salesOrder.SalesDay.Value : salesOrder.Date.Value;

            // Header trace: the name is drawn at y 50, then address 85, fiscal number 100, contact
            // 115 and telephone 130, after which the cursor reaches 150.
            e.Graphics.DrawString(configuration.Name != null ? configuration.Name : "", new Font("Rubik", 20, FontStyle.Regular, GraphicsUnit.Point), Brushes.Black, new Point((int)startPaper, (int)initialOffset));
            initialOffset += 35;
            e.Graphics.DrawString(configuration.Address != null ? configuration.Address : "", font, Brushes.Black, new Point((int)startPaper, (int)initialOffset));
            initialOffset += 15;
            e.Graphics.DrawString(configuration.FiscalNumber != null ? configuration.FiscalNumber : "", font, Brushes.Black, new Point((int)startPaper, (int)initialOffset));
            initialOffset += 15;
            e.Graphics.DrawString(configuration.ContactPerson != null ? configuration.ContactPerson : "", font, Brushes.Black, new Point((int)startPaper, (int)initialOffset));
            initialOffset += 15;
            e.Graphics.DrawString(configuration.Telephone != null ? configuration.Telephone : "", font, Brushes.Black, new Point((int)startPaper, (int)initialOffset));
            initialOffset += 20;

            e.Graphics.DrawLine(Pens.Black, new Point((int)startPaper, (int)(offset + 10)), new Point((int)endPaper, (int)(offset + 10)));
            initialOffset += 35;
            // The cursor is 185 here, so the order number and the timestamp share the row at y
            // 165, with the timestamp 90 units to the right.
            e.Graphics.DrawString("#" + salesOrder.Number.ToString(), new Font("Rubik", 16, FontStyle.Regular, GraphicsUnit.Point), Brushes.Black, new Point((int)startPaper, (int)initialOffset-20));
            // Builds dd-MM-yy HH:mm by hand: a one-digit day, month, hour or minute gets a leading
            // zero (7 becomes 07), and a four-digit year keeps only its last two digits.
            // LastUpdated must have a value, or .Value throws.
            e.Graphics.DrawString((salesOrder.LastUpdated.Value.Day.ToString().Length > 1 ? salesOrder.LastUpdated.Value.Day.ToString() : "0" + salesOrder.LastUpdated.Value.Day.ToString()) + "-" +(salesOrder.LastUpdated.Value.Month.ToString().Length > 1 ? salesOrder.LastUpdated.Value.Month.ToString() : "0" + salesOrder.LastUpdated.Value.Month.ToString()) +"-"+
                salesOrder.LastUpdated.Value.Year.ToString().Remove(0,2) +"   "+ (salesOrder.LastUpdated.Value.Hour.ToString().ToString().Length > 1 ? salesOrder.LastUpdated.Value.Hour.ToString() : "0" + salesOrder.LastUpdated.Value.Hour.ToString()) + ":" +(salesOrder.LastUpdated.Value.Minute.ToString().Length > 1 ? salesOrder.LastUpdated.Value.Minute.ToString() : "0" + salesOrder.LastUpdated.Value.Minute.ToString())
                , new Font("Rubik", 16, FontStyle.Regular, GraphicsUnit.Point), Brushes.Black, new Point((int)startPaper + 90, (int)initialOffset - 20));
            initialOffset += 25;
            // The client rows land at y 210, 225, 240 and 255.
            e.Graphics.DrawString(deliveryClient.Name != null ? deliveryClient.Name : "", font, Brushes.Black, new Point((int)startPaper, (int)initialOffset));
            initialOffset += 15;
            e.Graphics.DrawString(deliveryClient.Address != null ? deliveryClient.Address : "", font, Brushes.Black, new Point((int)startPaper, (int)initialOffset));
            initialOffset += 15;
            e.Graphics.DrawString(deliveryClient.Telephone != null ? deliveryClient.Telephone : "", font, Brushes.Black, new Point((int)startPaper, (int)initialOffset));
            initialOffset += 15;
            e.Graphics.DrawString(deliveryClient.AdditionalRequest != null ? deliveryClient.AdditionalRequest : "", font, Brushes.Black, new Point((int)startPaper, (int)initialOffset));
            initialOffset += 15;
            offset += 150;

            double subitem_price = 0;


            // Combo components (IsComboItem true) are left out here and only appear as "+" lines
            // under their parent. Null counts as not a combo. GroupBy keeps the order in which
            // keys first appear, so lines stay sorted by category Order and then quantity, both
            // descending. Items sharing an Id are summed in quantity.
            foreach (var item in items.Where(k=> k.IsComboItem != true).OrderByDescending(k=> k.Product.Category.Order).ThenByDescending(k=> k.Quantity).GroupBy(g => g.Id))
            {
                // The price and sub-items come from the group's first entry, and the product name
                // from the products list matched by ProductId.
                SalesOrderItem temp = item.FirstOrDefault();
                Product tempProd = products.Where(k => k.Id == temp.ProductId).FirstOrDefault();
                var subItems = items.Where(g => g.ComboParentId == temp.Id).ToList();

                e.Graphics.DrawLine(Pens.Black, new Point((int)startPaper, (int)(offset - 10)), new Point((int)endPaper, (int)(offset - 10)));


                List<string> substrings = GetSubstrings(tempProd.Name ,150, e.Graphics, fontProd);
                // lineSpacing - 30 moves the cursor up 5, which pulls the row closer to the
                // separator drawn 10 above the previous cursor.
                offset += (lineSpacing - 30);

                // The quantity and price are both drawn at this saved height, so they align with
                // the first wrapped name line even after offset has advanced.
                float temp_offset = offset;
                e.Graphics.DrawString(item.Select(g => g.Quantity).Sum().ToString() + "x", font, Brushes.Black, new Point((int)startPaper, (int)temp_offset));

                foreach (string substring in substrings)
                {
                    e.Graphics.DrawString(substring.ToString(), font, Brushes.LightGray, new Point((int)startPaper + 20, (int)offset));
                    
                    var strings = substring.Split('\n');
                    var count = strings.Length;

                    // Each wrapped line advances 13 (25 - 12) per newline-separated part. A name
                    // that wraps into two lines therefore adds 26.
                    offset += (count) * (lineSpacing - 12);
                }


                double item_price = temp.PricePerUnit;
                // The price is right-aligned by padding with spaces to 68 characters. Removing
                // ".00" turns a whole amount such as 12.00 into 12; this only matches where the
                // current culture uses a dot as its decimal separator.
                e.Graphics.DrawString((string.Format("{0:n}", (item.Select(g => g.Quantity).Sum() * item_price)).Replace(".00", "") + " " + configuration.Country.CurrencySymbol).PadLeft(padding - 12), font, Brushes.Black, new Point((int)startPaper, (int)temp_offset));

                foreach (var subItem in subItems)
                {
                    // Skips the sub-item when its quantity is zero or when the parent's Quantity
                    // equals its LastQuantity. Each drawn sub-item adds 20 to the cursor.
                    if ((subItem.Quantity * temp.Quantity) == (subItem.Quantity * temp.LastQuantity)) continue;
                    Product subItemProduct = items.Select(g => g.Product).Where(k => k.Id == subItem.ProductId).FirstOrDefault();

                    offset += 10;
                    e.Graphics.DrawString("                      + " + subItemProduct.Name, font, Brushes.LightGray, new PointF(startPaper, offset));
                    offset += 10;
                }
                total_price += item.Select(g => g.Quantity).Sum() * temp.PricePerUnit;


                offset += lineSpacing;
            }

            e.Graphics.DrawLine(Pens.Black, new Point((int)startPaper, (int)(offset - 10)), new Point((int)endPaper, (int)(offset - 10)));
            offset += 15;
            var vatAmount = salesOrder.VatAmount.Value;
            var total = salesOrder.Total;


            // The VAT label text is fixed; only the amount comes from the order, rounded to two
            // places.
            e.Graphics.DrawString("MwSt 2.6%", new Font("Rubik", 10, FontStyle.Regular, GraphicsUnit.Point), Brushes.Black, new Point((int)startPaper, (int)offset));
            e.Graphics.DrawString((string.Format("{0:n}", Math.Round(vatAmount, 2))+ " " + configuration.Country.CurrencySymbol).ToString().PadLeft(padding - 14), new Font("Rubik", 10, FontStyle.Regular, GraphicsUnit.Point), Brushes.Black, new Point((int)startPaper, (int)offset));

            offset += 25;
            e.Graphics.DrawString("Total", new Font("Rubik", 18, FontStyle.Regular, GraphicsUnit.Point), Brushes.Black, new Point((int)startPaper, (int)offset));
            // The total uses a larger font, so it gets a shorter pad (30 characters) to stay
            // within the paper width.
            e.Graphics.DrawString((string.Format("{0:n}", Math.Round(total, 2)) + " " + configuration.Country.CurrencySymbol).ToString().PadLeft(padding - 50), new Font("Rubik", 18, FontStyle.Regular, GraphicsUnit.Point), Brushes.Black, new Point((int)startPaper, (int)offset));
            offset += 50;


            // Draws a tiny dot in a 2-point font 50 units below the total, shifted right by its
            // leading spaces.
            e.Graphics.DrawString("                                  .", new Font("Rubik", 2, FontStyle.Regular, GraphicsUnit.Point), Brushes.Black, new Point((int)startPaper, (int)offset));


            // The coupon is always a single page; anything drawn past the page bottom is not
            // continued.
            e.HasMorePages = false;
        }

        /// <summary>
        /// The query is deferred, so it runs against the database only when the result is
        /// enumerated. It keeps today's orders by the local clock that are not Completed, newest
        /// update first, and eagerly loads items with product and VAT, the employee and the table.
        /// </summary>
        public IEnumerable<SalesOrder> SearchLiveTicker()
        {
            IEnumerable<SalesOrder> salesOrders = _repository.Search(null)
                .Where(e => e.Date.Value.Date == DateTime.Today)
                .Include(e => e.SalesOrderItems)
                .ThenInclude(c => c.Product)
                .ThenInclude(e => e.Vat)
                .Include(e => e.Employee)
                .Include(e => e.Table)
                .Where(e => e.Status != DocumentStatus.Completed)
                .OrderByDescending(e => e.LastUpdated);

            return salesOrders;
        }

        /// <summary>
        /// Greedy word wrap: words are added to the current line until its measured width exceeds
        /// maxLength pixels, and then that line is closed. Every entry keeps a trailing space. If
        /// the first word alone is too wide, the first entry is empty, and no single word is ever
        /// broken. Null input yields one entry holding a single space.
        /// </summary>
        public List<string> GetSubstrings(string toSplit, int maxLength, Graphics graph, Font font)
        {
            if (toSplit == null) toSplit = "";

            List<string> entries = new List<string>();
            // Splitting on single spaces leaves empty words for runs of spaces, and each of these
            // still adds a space to the line.
            string[] Splitter = toSplit.Split(" ".ToCharArray());
            string longest = "";
            foreach (string Split in Splitter)
            {
                string use = longest + Split + " ";
                if (graph.MeasureString(use, font).Width > maxLength)
                {
                    entries.Add(longest);
                    longest = Split + " ";
                }
                else
                {
                    longest = use;
                }
            }
            entries.Add(longest);
            return entries;
        }

        /// <summary>
        /// Only the first and last orders of the sequence are passed. A one-element sequence passes
        /// the same order twice, and an empty one passes null for both.
        /// </summary>
        public IEnumerable<SalesOrder> SplitOrders(IEnumerable<SalesOrder> salesOrders, bool isAdmin, bool printAfterOrder = false)
        {
            return _repository.SplitOrders(salesOrders.FirstOrDefault(), salesOrders.LastOrDefault(), isAdmin, printAfterOrder);
        }

        /// <summary>
        /// The arguments pass through unchanged; the filter, search and pagination logic all live
        /// in the repository.
        /// </summary>
        public List<Entities.SalesOrderFetchModelLiveTicker> GetLiveTicker(Guid? tableId, DateTime? date, DateTime? PaginationValue, string SearchValue, bool searchClient,bool salesDayFilter,bool staffFilter, Guid? employeeId, bool deliveryFilter, bool mobileRequest)
        {
            return _repository.GetLiveTicker(tableId, date,PaginationValue,SearchValue, searchClient, salesDayFilter, staffFilter, employeeId,deliveryFilter,mobileRequest);
        }

        public List<Entities.SalesOrderFetchModel> GetOrdersGroupedOrCreateOne(Guid? tableId, Guid? employeeId, int filter, bool IsAdmin, string deviceId, Guid? ClId)
        {
            return _repository.GetOrdersGroupedOrCreateOne(tableId, employeeId, filter,IsAdmin, deviceId, ClId);
        }

        public Entities.SalesOrderFetchModel GetOrder(Guid salesOrderId)
        {
            return _repository.GetOrder(salesOrderId);
        }

        public bool DeleteOrderWithZeroItems(Guid? tableId, Guid? employeeId, int filter, bool isAdmin = false)
        {
            return _repository.DeleteOrderWithZeroItems(tableId, employeeId, filter, isAdmin);
        }

        /// <summary>
        /// Copies just the table, employee, status, device, ClId and relation fields into a new
        /// order with a freshly generated Id. Any Id, items or totals on the argument are ignored.
        /// </summary>
        public Entities.SalesOrderFetchModel CreateOrder(SalesOrder salesOrder)
        {
            SalesOrder orderToCreate = new SalesOrder();
            orderToCreate.Id = Guid.NewGuid();
            orderToCreate.TableId = salesOrder.TableId;
            orderToCreate.EmployeeId = salesOrder.EmployeeId;
            orderToCreate.Status = salesOrder.Status;
            orderToCreate.DeviceId = salesOrder.DeviceId;
            orderToCreate.ClId = salesOrder.ClId;
            orderToCreate.OrdersRelationId = salesOrder.OrdersRelationId;

            return _repository.CreateOrder(orderToCreate);
        }

        public bool FinishOrdersAndFreeTable(Guid tableId)
        {
            return _repository.FinishOrdersAndFreeTable(tableId);
        }


        public List<Entities.SalesOrderFetchModel> GetDamagedOrders(Guid employeeId)
        {
            return _repository.GetDamagedOrders(employeeId);
        }

        /// <summary>
        /// Guid.Empty is always passed as the second repository argument from this entry point.
        /// </summary>
        public StaffOrderLimitModel GetStaffOrders(Guid employeeId)
        {
            return _repository.GetStaffOrders(employeeId, Guid.Empty);
        }

        public object UpdateSalesDay(DateTime salesDay, DateTime? From,DateTime? To)
        {
            return _repository.UpdateSalesDay(salesDay, From, To);
        }
        public object GetOrdersWithoutSalesDay()
        {
            return _repository.GetOrdersWithoutSalesDay();
        }
        /// <summary>
        /// When callers omit fiscal it is false, and the limit/offset pair is forwarded for paging.
        /// </summary>
        public List<Entities.SalesDayReportModel> GetOrdersSalesDay(int limit,int offset, bool fiscal = false)
        {
            return _repository.GetOrdersSalesDay(limit, offset,fiscal);
        }

        public object RefuseDamage(Guid DocumentId)
        {
            return _repository.RefuseDamage(DocumentId);
        }
        public bool UpdateToBankFiscalOrder(Guid DocumentId, Guid BankId)
        {
            return _repository.UpdateToBankFiscalOrder(DocumentId, BankId);
        }

        public object SalesByIngredientsReport(List<string> ingredients, bool issuedFiscal, DateTime from, DateTime to)
        {
            return _repository.SalesByIngredientsReport(ingredients, issuedFiscal, from, to);
        }

        public int RegularInvoiceNumber()
        {
            return _repository.RegularInvoiceNumber();
        }

        public int RegularInvoiceGenerateOrGetNumber(Guid id)
        {
            return _repository.RegularInvoiceGenerateOrGetNumber(id);
        }

        public EmplooyeExpensesModel GetEmployeeInfoClockin(Guid ClockInId)
        {
            return _repository.GetEmployeeInfoClockin(ClockInId);
        }

        /// <summary>
        /// This is an iterator, so no API call happens until the result is enumerated, and each
        /// element triggers one remote call at that moment. Enumerating twice calls the services
        /// again.
        /// </summary>
        public IEnumerable<object> VerifyPaymentTransactions(List<VerifyTransactionPaymentModel> transactionList)
        {
            foreach (var item in transactionList)
            {
                // Only Paysera is matched explicitly; every other payment type goes to the Swinto
                // branch.
                if (item.PaymentTypeModel.Equals(PaymentTypeModel.Paysera))
                {
                    object paymentDetails = PayseraAPI.Instance(_posConfig.pKey, _posConfig.pSec, _posConfig.pURL, null)
                        .getTransactionData(item.TransactionId);

                    // PaymentId carries the whole request item rather than only its transaction
                    // id.
                    yield return new
                    {
                        PaymentId = item,
                        PaymentType = item.PaymentTypeModel,
                        PaymentResponse = paymentDetails,
                    };
                }
                else
                {
                    // The client is built with the token currently stored in _posConfig, so the
                    // refresh stored below is what the next Swinto item in the loop uses.
                    Tuple<string, string> paymentDetails = SwintoAPI.Instance(_posConfig.sClientId, _posConfig.sClientSecret, _posConfig.sURL, _posConfig.sAuthUrl, null, _posConfig.sToken)
                        .getTransactionDetails(item.TransactionId);

                    //Keep the refreshed Swinto token on the PosConfig
                    _posConfig.sToken = paymentDetails.Item1;

                    yield return new
                    {
                        PaymentId = item,
                        PaymentType = item.PaymentTypeModel,
                        PaymentResponse = paymentDetails.Item2,
                    };
                }
            }
        }

        /// <summary>
        /// Deletion always goes through Paysera, whatever provider created the transaction.
        /// </summary>
        public object deleteTransaction(string Id)
        {
            return PayseraAPI.Instance(_posConfig.pKey, _posConfig.pSec, _posConfig.pURL, null)
                        .deleteOrder(Id);
        }

        public List<SalesOrdersRelationModel> SalesOrdersRelationList(DateTime? date,string SearchValue)
        {
            return _repository.SalesOrdersRelationList(date, SearchValue);
        }

        public List<SalesOrdersRelationItemsModel> SalesOrdersRelationItemsList(Guid SalesOrderRelationsId)
        {
            return _repository.SalesOrdersRelationItemsList(SalesOrderRelationsId);
        }
        /// <summary>
        /// The payment amount is forwarded as-is; any checks on the due amount happen in the
        /// repository.
        /// </summary>
        public bool UpdateSalesOrderDuePayment(Guid id, double payment)
        {
            return _repository.UpdateSalesOrderDuePayment(id, payment);
        }
    }
}
