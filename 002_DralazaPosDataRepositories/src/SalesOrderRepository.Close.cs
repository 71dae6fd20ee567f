/*
 * Closes a sales order and records its payment. It reloads the stored order and any existing
 * payment. If a priced service item is present, its price is folded into the totals; outside
 * clock-out, it may also add one automatic service-fee item. It then copies header fields, works
 * out the tip, and, when the bank matches a configured integration, registers the order with that
 * integration and keeps the returned id. If a payment already exists, it only cleans up or
 * refuses. Otherwise it saves the order, payment, invoice client and negative stock rows in one
 * SaveChanges and returns print data and the gross total.
 */
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Extensions;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using System.Text.Json;

using Dralaza.Pos.Framework.Exceptions;
using Z.EntityFramework.Plus;

namespace Dralaza.Pos.Data.Repositories
{
    public partial class SalesOrderRepository : GenericRepository<SalesOrder>, ISalesOrderRepository
    {
        /// <summary>
        /// FromClockOut skips the service fee, the external integrations and the print call, and
        /// turns an already-paid order into a silent cleanup instead of an error.
        /// </summary>
        public CloseOrderModel Close(SalesOrderFetchModel salesOrderObj, Payment paymentObj, InvoiceClient invoiceClient, int filter, bool FromClockOut)
        {
            // Picks the first item whose product is a Service priced by Price or Barter; it is
            // null when SalesOrderItems is null or no item matches.
            var servicePrice =
                salesOrderObj.SalesOrderItems?.Where(g => g.ProductType != null && g.ProductType.Value.Equals(ProductType.Service) && (g.PriceType == PriceType.Price || g.PriceType == PriceType.Barter)).FirstOrDefault();
            SalesOrder salesOrder = null;
            Payment prevPayment = null;

            if (servicePrice != null)
            {

                salesOrder = Context.SalesOrders.AsNoTracking().Where(g => g.Id.Equals(salesOrderObj.Id)).FirstOrDefault();
                prevPayment = Context.Payments.AsNoTracking().Where(e => e.DocumentId == salesOrderObj.Id).FirstOrDefault();
                var vat = Context.Vats.AsNoTracking().Where(g => g.Id.Equals(servicePrice.VatId)).FirstOrDefault();
                // The gross line value is split by the VAT level. For 12 × 1 at level 20, SubTotal
                // gains 12 / 1.2 = 10 and VatAmount gains 2. With no VAT row found the level
                // counts as 0, so the whole amount goes to SubTotal.
                salesOrder.SubTotal = salesOrder.SubTotal + (servicePrice.PricePerUnit * servicePrice.Quantity / (1 + ((double?)vat?.Level ?? 0) / 100));
                salesOrder.VatAmount = salesOrder.VatAmount + (servicePrice.PricePerUnit * servicePrice.Quantity - servicePrice.PricePerUnit * servicePrice.Quantity / (1 + ((double?)vat?.Level ?? 0) / 100));

                // This batch Update from Z.EntityFramework.Plus runs as its own UPDATE statement
                // right away, outside the later SaveChanges, so it is not rolled back if that save
                // fails.
                Context.SalesOrderItems.Where(g => g.Id.Equals(servicePrice.SalesOrderItemId)).Update(item =>
                    new SalesOrderItem()
                    {
                        PricePerUnit = servicePrice.PricePerUnit
                    });


            }
            else
            {
                salesOrder = Context.SalesOrders.AsNoTracking().Where(g => g.Id.Equals(salesOrderObj.Id)).FirstOrDefault();
                prevPayment = Context.Payments.AsNoTracking().Where(e => e.DocumentId == salesOrderObj.Id).FirstOrDefault();
            }

            if (!FromClockOut)
            {
                // Only active, undeleted products that carry a ServiceFee JSON text are
                // considered; the projection keeps just the fields the fee needs.
                var prod = Context.Products.AsNoTracking().Where(e => e.ServiceFee != null && e.Active && !e.Deleted).Select(e => new { e.Id, e.ServiceFee, e.Price, e.VatId }).ToList();
                var options = new JsonSerializerOptions
                {
                    PropertyNameCaseInsensitive = true,
                };

                foreach (var prodServiceFee in prod)
                {
                    // Property names are matched case-insensitively, so the stored JSON may use
                    // any casing for automatic and type.
                    var SerObj = System.Text.Json.JsonSerializer.Deserialize<ProductServiceFee>(prodServiceFee.ServiceFee, options);

                    if (SerObj.automatic)
                    {

                        // When type is false, the product Price is a fixed fee. When true, Price
                        // is a percentage of the gross total, e.g. SubTotal 100 and VatAmount 20
                        // with Price 10 give 12.
                        var amount = !SerObj.type ? prodServiceFee.Price : (salesOrder.SubTotal.Value + salesOrder.VatAmount.Value) * prodServiceFee.Price / 100;

                        // The fee item is only added to the context here and is written by the
                        // SaveChanges at the end.
                        Context.SalesOrderItems.Add(new SalesOrderItem
                        {
                            Id = new Guid(),
                            PricePerUnit = amount,
                            Quantity = 1,
                            DocumentId = salesOrder.Id,
                            ProductId = prodServiceFee.Id,
                            VatId = prodServiceFee.VatId.Value,
                            LastQuantity = 1,
                            LastUpdatedQuantity = 1,
                            LastUpdated = DateTime.Now,
                            IndexNumber = salesOrderObj.SalesOrderItems.Max(e => e.IndexNumber) + 1,
                            ServiceFee = true

                        });
                        var vat = Context.Vats.AsNoTracking().Where(g => g.Id == prodServiceFee.VatId).FirstOrDefault();
                        // The fee is split into net and VAT the same way as the service price
                        // above, so the order totals include it before the payment copies them.
                        salesOrder.SubTotal = salesOrder.SubTotal + (amount / (1 + ((double?)vat?.Level ?? 0) / 100));
                        salesOrder.VatAmount = salesOrder.VatAmount + (amount - amount / (1 + ((double?)vat?.Level ?? 0) / 100));

                        // Only the first automatic fee product found is applied.
                        break;
                    }
                }

            }




            salesOrder.Code = "SO#" + salesOrder.Number;
            salesOrder.Status = salesOrderObj.Status;
            salesOrder.ApprovedBy = salesOrderObj.ApprovedBy;
            salesOrder.ClientId = salesOrderObj.ClientId;
            salesOrder.DamagedFlag = salesOrderObj.DamagedFlag;
            salesOrder.StaffFlag = salesOrderObj.StaffFlag;
            salesOrder.BankId = paymentObj.BankId;
            salesOrder.ReservationId = salesOrderObj.ReservationId;


            // The tip is card payment minus gross total, floored at zero: paying 130 on 120 gives
            // 10. A null in either side gives null, and null >= 0 is false, so it yields 0.
            var rest = salesOrderObj.TotalCardPayed - (salesOrder.SubTotal + salesOrder.VatAmount);
            salesOrder.EmployeeTip = (rest >= 0 ? rest : 0);

            // Check if payment is Paysera
            if (paymentObj.BankId.HasValue && _posConfig.pIntegrated && !String.IsNullOrWhiteSpace(salesOrderObj.SpotId) && !FromClockOut && _posConfig.banks.GetValueOrDefault(paymentObj.BankId, "").ToUpper().Equals("PAYSERA"))
            {
                // Each tuple holds name, quantity, unit price and voucher value, with a missing
                // voucher sent as 0.
                List<Tuple<string, double, double, double>> listOfProducts =
                    salesOrderObj.SalesOrderItems.Select(item => new Tuple<string, double, double, double>(item.ProductName, item.Quantity, item.PricePerUnit, item.VoucherValue == null ? 0 : item.VoucherValue.Value)).ToList();
                // The returned value is cast to string and kept as the order's
                // IntegrationResponseId, which is later copied to the payment and returned.
                salesOrder.IntegrationResponseId = (string)Framework.Helpers.PayseraAPI.Instance(_posConfig.pKey, _posConfig.pSec, _posConfig.pURL).createOrderWithTransaction(salesOrder.Code, salesOrder.Id, salesOrder.SubTotal.Value + salesOrder.VatAmount.Value, listOfProducts, salesOrder.Date.Value, salesOrderObj.SpotId);

            }
            else if (paymentObj.BankId.HasValue && _posConfig.sIntegrated && !FromClockOut && _posConfig.banks.GetValueOrDefault(paymentObj.BankId, "").ToUpper().Equals("SWINTO"))
            {
                // This integration also receives each item's SalesOrderItemId as a fifth tuple
                // field.
                List<Tuple<string, double, double, double, Guid>> listOfProducts =
                    salesOrderObj.SalesOrderItems.Select(item => new Tuple<string, double, double, double, Guid>(item.ProductName, item.Quantity, item.PricePerUnit, item.VoucherValue == null ? 0 : item.VoucherValue.Value, item.SalesOrderItemId)).ToList();
                var result = (Tuple<string, string>)Framework.Helpers.SwintoAPI.Instance(_posConfig.sClientId, _posConfig.sClientSecret, _posConfig.sURL, _posConfig.sAuthUrl, salesOrderObj.SpotId, _posConfig.sToken).createPaymenRequest(salesOrder.Code, salesOrder.Id, salesOrder.SubTotal.Value + salesOrder.VatAmount.Value, listOfProducts);

                // The token returned by the call is written back into the shared configuration, so
                // later requests reuse it.
                _posConfig.sToken = result.Item1;
                salesOrder.IntegrationResponseId = result.Item2;
            }

            // Orders never updated before take their own Date as LastUpdated.
            if (salesOrder.LastUpdated == null)
            {
                salesOrder.LastUpdated = salesOrder.Date;
            }

            // A null ReturnFlag is treated as false.
            if (salesOrderObj.ReturnFlag != null && salesOrderObj.ReturnFlag.Value)
            {
                salesOrder.ReturnFlag = true;
            }
            else
            {
                salesOrder.ReturnFlag = false;
            }
            




            if (!paymentObj.NoVat)
            {
                paymentObj.SubTotal = salesOrder.SubTotal;
                paymentObj.VatAmount = salesOrder.VatAmount;
            }
            else
            {
                paymentObj.SubTotal = salesOrder.SubTotal;
                // The chained assignment zeroes VatAmount on the order as well, so the saved order
                // and the returned Total leave out VAT.
                paymentObj.VatAmount = salesOrder.VatAmount = 0;
            }

            // Payment code, date, sales day and flags mirror the order, so both documents share
            // the order Number.
            paymentObj.Code = "P-" + salesOrder.Number;
            paymentObj.Status = DocumentStatus.InProgress;
            paymentObj.Date = salesOrder.Date;
            paymentObj.LastUpdated = DateTime.Now;
            paymentObj.DamagedFlag = salesOrderObj.DamagedFlag;
            paymentObj.StaffFlag = salesOrderObj.StaffFlag;
            paymentObj.SalesDay = salesOrder.SalesDay;
            paymentObj.ClId = salesOrder.ClId;
            paymentObj.IntegrationResponseId = salesOrder.IntegrationResponseId;


            List<ServicePrintData> printDatas = new List<ServicePrintData>();
            // A stored payment for this order means it was already paid. From clock-out, only the
            // zero-item cleanup runs and an empty result with Total 0 is returned. Otherwise the
            // order is marked closed if needed and a localized error is thrown, so nothing below
            // is saved.
            if (prevPayment != null)
            {
                if (FromClockOut)
                {
                    DeleteOrderWithZeroItems(salesOrder.TableId, salesOrder.EmployeeId, filter);
                    return new CloseOrderModel() { printData = printDatas, IntegrationResponseId = null, Total = 0, SpotId = null };
                }
                if (salesOrder != null && salesOrder.Status != DocumentStatus.Closed)
                {
                    CloseOrderIfPaymentAlreadyExist(salesOrder.Id);
                }
                throw new DralazaGeneralException(_posConfig.Localizator.Get(
                    "Pagesa nuk mund te realizohet sepse porosia eshte mbyllur me heret",
                    _posConfig.LanguageCode));
            }
            else
            {

                // During clock-out, printDatas stays empty.
                if (!FromClockOut) printDatas = OuterServiceCall(salesOrderObj);

                if (paymentObj.RegularInvoice)
                {
                    // Guid.Empty marks a new invoice client, which receives a fresh id and is
                    // inserted. Any other id is treated as an existing client that is updated.
                    if (invoiceClient.Id == Guid.Empty)
                    {
                        invoiceClient.Id = Guid.NewGuid();
                        salesOrder.InvoiceClientId = invoiceClient.Id;
                        Context.InvoiceClients.Add(invoiceClient);
                    }
                    else
                    {
                        salesOrder.InvoiceClientId = invoiceClient.Id;
                        try
                        {
                            // Attach failures are swallowed, so Update below still runs on the
                            // given instance.
                            Context.InvoiceClients.Attach(invoiceClient);
                        }
                        catch
                        {
                        }
                        Context.InvoiceClients.Update(invoiceClient);
                    }

                }

                try
                {
                    // The order was read with AsNoTracking, so it must be attached before Update
                    // marks all of its properties as modified.
                    Context.SalesOrders.Attach(salesOrder);
                }
                catch { }

                Context.SalesOrders.Update(salesOrder);
                Context.Payments.Add(paymentObj);
                // One stock row is written per raw item on the order, taking the sold quantity
                // out of stock.
                var stocksNotCompound = GetOrderItemsNotCompoundRaw(salesOrder.Id).Select(e => new Stock()
                {
                    Id = Guid.NewGuid(),
                    ProductId = e.ProductId.Value,
                    DocumentId = salesOrder.Id,
                    Quantity = -e.Quantity,
                });

                // Compound items are resolved with the order's DeliveryType, and each gives a
                // negative stock row for its product.
                var stocksCompound = GetOrderItemsCompoundRaw(salesOrder.Id, salesOrder.DeliveryType).Select(e => new Stock()
                {
                    Id = Guid.NewGuid(),
                    ProductId = e.ProductId.Value,
                    DocumentId = salesOrder.Id,
                    Quantity = -e.Quantity,
                });

                // AddRange enumerates the lazy Select queries here, which is when the stock rows
                // and their Guids are created.
                Context.Stocks.AddRange(stocksNotCompound);
                Context.Stocks.AddRange(stocksCompound);

                // One SaveChanges writes the order, the payment, the invoice client, the stock
                // rows and any added service-fee item together.
                var saved = Context.SaveChanges() > 0;
                // Cleanup of zero-item orders for the same table and employee runs only after the
                // save.
                var deleted = DeleteOrderWithZeroItems(salesOrder.TableId, salesOrder.EmployeeId, filter);

                // Total is the gross amount after any service price, service fee or VAT zeroing
                // applied above.
                return new CloseOrderModel()
                {
                    printData = printDatas,
                    IntegrationResponseId = salesOrder.IntegrationResponseId,
                    Total = salesOrder.SubTotal + salesOrder.VatAmount,
                    SpotId = salesOrderObj.SpotId
                };
            }


        }


    }
}
