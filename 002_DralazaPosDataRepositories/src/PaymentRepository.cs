/*
 * Records how sales orders and their payments are invoiced and paid, working on the shared
 * "Documents" table, where a Discriminator column separates 'Payment' rows from 'SalesOrder' rows
 * and a payment points at its order through DocumentId. Writes go through one of three routes:
 * tracked entities with SaveChanges, raw SQL that runs at once, or Z.EntityFramework.Plus batch
 * updates that also go straight to the database. ChangeOnlinePayment also calls the PayseraAPI and
 * SwintoAPI clients, takes order lines from GetOrderDetailsModel, and writes refreshed sToken
 * values back into PosConfig.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using Z.EntityFramework.Plus;

namespace Dralaza.Pos.Data.Repositories
{
    public class PaymentRepository : GenericRepository<Payment>, IPaymentRepository
    {
        /// <summary>
        /// ChangeOnlinePayment overwrites sToken here after each SwintoAPI call, so the next call
        /// starts from the latest token.
        /// </summary>
        private readonly PosConfig _posConfig;

        public PaymentRepository(PosDbContext context, PosConfig posConfig) : base(context)
        {
            _posConfig = posConfig;
        } 

        /// <summary>
        /// Marks one payment as a regular invoice and copies invoice data onto the sales order
        /// found through payment.DocumentId. Only Id, DocumentId and NoVat are read from the
        /// argument; both rows are loaded fresh. Returns true when SaveChanges writes at least one
        /// row.
        /// </summary>
        public bool UpdatePayment(Payment payment, Guid InvoiceClientId, int? invoiceNo)
        {
            Payment paymUpdate = Context.Payments.FirstOrDefault(g => g.Id == payment.Id);
            SalesOrder order = Context.SalesOrders.FirstOrDefault(g => g.Id == payment.DocumentId.Value);
            // VAT is only cleared here, never restored: a payment with NoVat false leaves the
            // stored amounts and flag as they are.
            if (payment.NoVat == true)
            {
                paymUpdate.VatAmount = 0;
                order.VatAmount = 0;
                paymUpdate.NoVat = true;
            }

            paymUpdate.RegularInvoice = true;

            // An empty client id or a null number keeps the order's current value.
            if (InvoiceClientId != Guid.Empty)
                order.InvoiceClientId = InvoiceClientId;
            if (invoiceNo != null)
                order.RegularInvoiceNumber = invoiceNo;

            // Exceptions from Attach are discarded so that the Update calls below always run, and
            // Update marks every property of both entities as modified.
            try
            {
                var orderEntry = Context.SalesOrders.Attach(order);
            }
            catch
            { }
            try
            { 
                var entry = Context.Payments.Attach(paymUpdate);
            }
            catch
            { }
            var updatePayment = Context.Payments.Update(paymUpdate);

            var updateOrder = Context.SalesOrders.Update(order);

            // Both entities are written in one SaveChanges call.
            bool save = Context.SaveChanges() > 0;

            return save;
        }

        /// <summary>
        /// Bulk form of UpdatePayment for several orders. Nothing is written when invoiceClientId
        /// is Guid.Empty. Payments are matched by DocumentId and orders by Id.
        /// </summary>
        public void UpdatePayments(List<Guid> salesOrderIds, Guid invoiceClientId, bool noVat, int? invoiceNo)
        {
            string queryUpdatePayment = "";
            string queryOrder = "";
            if (invoiceClientId != Guid.Empty)
            {
                // With noVat, VatAmount is zeroed on both payments and orders. Without it, VAT is
                // left alone and only the flags, client and number change.
                if (noVat == true)
                {
                    queryUpdatePayment = "update \"Documents\" set \"RegularInvoice\"=true, \"NoVat\"=" + noVat.ToString() + ", \"VatAmount\"=0 " +
                        " where \"Discriminator\"='Payment' and \"DocumentId\" in ('" + String.Join("','", salesOrderIds) +"')";
                    // Without a positive invoiceNo, every listed order takes the first non-null
                    // RegularInvoiceNumber found among them. For orders A and B where only B has
                    // 17, both end with 17; if none has a number, the column becomes null.
                    queryOrder = "update \"Documents\" set \"InvoiceClientId\"='" + invoiceClientId + "', " +
                        (invoiceNo == null || invoiceNo <= 0 ? " \"RegularInvoiceNumber\"=(select \"RegularInvoiceNumber\" from \"Documents\" where \"Id\" in ('" + String.Join("','", salesOrderIds) + "') and \"RegularInvoiceNumber\" is not null limit 1), " : "\"RegularInvoiceNumber\"=" + invoiceNo.ToString() + ",") +
                        " \"VatAmount\"=0 " +
                        " where \"Discriminator\"='SalesOrder' and \"Id\" in ('" + String.Join("','", salesOrderIds) + "')";

                }
                else
                {
                    queryUpdatePayment = "update \"Documents\" set \"RegularInvoice\"=true, \"NoVat\"=" + noVat.ToString() +
                        "  where \"Discriminator\"='Payment' and \"DocumentId\" in ('" + String.Join("','", salesOrderIds) + "')";
                    queryOrder = "update \"Documents\" set \"InvoiceClientId\"='" + invoiceClientId + "' " +
                        (invoiceNo == null || invoiceNo <= 0 ? ", \"RegularInvoiceNumber\"=(select \"RegularInvoiceNumber\" from \"Documents\" where \"Id\" in ('" + String.Join("','", salesOrderIds) + "') and \"RegularInvoiceNumber\" is not null limit 1) " : ", \"RegularInvoiceNumber\"=" + invoiceNo.ToString()) +
                        " where \"Discriminator\"='SalesOrder' and \"Id\" in ('" + String.Join("','", salesOrderIds) + "')";
                }
                // Payments are updated before orders, and each statement runs immediately, outside
                // the context's change tracking.
                Context.Database.ExecuteSqlRaw(queryUpdatePayment);

                Context.Database.ExecuteSqlRaw(queryOrder);
            }
        }

        /// <summary>
        /// Switches an order's payment type and method, checking or closing the earlier online
        /// transaction and opening a new one where needed. IntegrationResponseId stays null unless
        /// a branch below sets it, and that null is still written back, clearing any earlier id.
        /// </summary>
        public object ChangeOnlinePayment(Guid salesOrderId, int paymentMethod,
            Guid? bankId, string spotId,
            PaymentTypeModel paymentType, PaymentTypeModel paymentTypePrevious, string transactionId)
        {
            string IntegrationResponseId = null;
            Guid? bankIdValue = null;
            string query = "", query5 = "";
            // When leaving the zero payment type with an open transaction, a status reading "done"
            // in any letter case stops the change with an exception. Otherwise the old order is
            // deleted through PayseraAPI.
            if (paymentTypePrevious == 0 && !string.IsNullOrWhiteSpace(transactionId))
            {
                var check = PayseraAPI.Instance(_posConfig.pKey, _posConfig.pSec, _posConfig.pURL, null).getTransactionData(transactionId);

                if (check != null)
                {
                    var token = JToken.Parse(check);
                    var res = token.status.ToString().ToLower().Equals("done");
                    if (res || token.status.ToString().ToLower().Equals("done"))
                        throw new Exception("Order is already paid!");

                    PayseraAPI.Instance(_posConfig.pKey, _posConfig.pSec, _posConfig.pURL, null).deleteOrder(transactionId);
                }

            }
            else if (paymentTypePrevious == PaymentTypeModel.SWINTO && !string.IsNullOrWhiteSpace(transactionId))
            {
                var check = SwintoAPI.Instance(_posConfig.sClientId, _posConfig.sClientSecret, _posConfig.sURL, _posConfig.sAuthUrl, null, _posConfig.sToken).getTransactionDetails( transactionId);

                // Each SwintoAPI call returns a fresh token in Item1.
                _posConfig.sToken = check.Item1;
                // Staying on Swinto keeps its payment request, so the order keeps its id.
                if (paymentType == PaymentTypeModel.SWINTO)
                    IntegrationResponseId = transactionId;
            }

            // A new PayseraAPI order is created only when moving to the zero type from another
            // type, with a spot id, no existing transaction, and pIntegrated set.
            if (paymentTypePrevious != 0 && paymentType == 0 && !string.IsNullOrWhiteSpace(spotId))
            {
                if (string.IsNullOrWhiteSpace(transactionId))
                {
                    if (_posConfig.pIntegrated)
                    {
                        var loadSalesC1 = GetOrderDetailsModel(salesOrderId);

                        // Each detail row becomes one line of name, quantity, unit price and
                        // discount, with a null discount sent as 0. The first row supplies the
                        // order's code, id and total.
                        var listSales = loadSalesC1
                            .Select(it => new Tuple<string, double, double, double>(it.Name.ToString(), (double)it.Quantity, (double)it.PricePerUnit, (double)(it.Discount ?? 0))).ToList();
                        var fSale = loadSalesC1.FirstOrDefault();
                        IntegrationResponseId =
                        PayseraAPI.Instance(_posConfig.pKey, _posConfig.pSec, _posConfig.pURL, null)
                        .createOrderWithTransaction(fSale.Code, fSale.Id,
                            fSale.Total, listSales, DateTime.Now, spotId);
                    }
                }
            }
            // A payment request is created only when entering this type from a different one.
            // Staying on it keeps the request set above.
            if (paymentTypePrevious != PaymentTypeModel.SWINTO && paymentType == PaymentTypeModel.SWINTO)
            {
                if (_posConfig.pIntegrated)
                {
                    // This request is also gated by pIntegrated, and its lines carry the item Id
                    // as a fifth value.
                    var loadSalesC1 = GetOrderDetailsModel(salesOrderId);

                    var listSales = loadSalesC1
                        .Select(it => new Tuple<string, double, double, double, Guid>(it.Name.ToString(), (double)it.Quantity, (double)it.PricePerUnit, (double)(it.Discount ?? 0), it.Id)).ToList();
                    var fSale = loadSalesC1.FirstOrDefault();
                    var check = SwintoAPI.Instance(_posConfig.sClientId, _posConfig.sClientSecret, _posConfig.sURL, _posConfig.sAuthUrl, null, _posConfig.sToken)
                        .createPaymenRequest(fSale.Code, fSale.Id,
                            fSale.Total, listSales);

                    _posConfig.sToken = check.Item1;
                    // Item2 is the new request id, which is saved on the order and its payments
                    // below.
                    IntegrationResponseId = check.Item2;
                }
            }
            query = "";
            query5 = "";
            bankIdValue = null;
            // A bank account sets the order's BankId to the given bank. Cash marks the order as
            // fiscally issued and clears the bank. Any other method only clears the bank.
            if (paymentMethod == (int)PaymentMethod.BankAccount)
            {
                query5 = " ,\"BankId\"='" + bankId + "' ";
                bankIdValue = bankId;
                query = "update \"Documents\" set \"BankId\"='" + bankId + "' where \"Discriminator\"='SalesOrder' and \"Id\"='" +
                  salesOrderId.ToString() + "'";
            }
            else if (paymentMethod == (int)PaymentMethod.Cash)
            {
                query5 = " ,\"BankId\"=null ";
                bankIdValue = null;
                query = "update \"Documents\" set \"IssuedFiscal\"=true, \"BankId\"=null where \"Discriminator\"='SalesOrder' and \"Id\"='" +
                  salesOrderId.ToString() + "'";
            }
            else
            {
                query5 = " ,\"BankId\"=null ";
                bankIdValue = null;
                query = "update \"Documents\" set \"BankId\"=null where \"Discriminator\"='SalesOrder' and \"Id\"='" +
                  salesOrderId.ToString() + "'";
            }
            // The raw SQL and the two batch updates each reach the database straight away, in this
            // order, with no SaveChanges.
            Context.Database.ExecuteSqlRaw(query);
            Context.SalesOrders.Where(g => g.Id == salesOrderId).Update(item => new SalesOrder() { IntegrationResponseId = IntegrationResponseId });

            // Every payment of the order gets the same bank, method and integration id; for
            // example, a move to cash gives all of them a null BankId and the Cash method.
            Context.Payments.Where(g => g.DocumentId == salesOrderId).Update(
                item => new Payment() {BankId = bankIdValue, PaymentMethod = (PaymentMethod)paymentMethod, IntegrationResponseId = IntegrationResponseId});

            // code is null when no integration id was produced.
            return new { data = salesOrderId, code = IntegrationResponseId };
        }

        /// <summary>
        /// Reads the detail rows of one sales order with raw SQL mapped onto the OrderDetailsModel
        /// set. Items, products and table are left joined, so an order with no items still returns
        /// a row.
        /// </summary>
        private List<OrderDetailsModel> GetOrderDetailsModel(Guid Id)
        {
            // One row per order item, all carrying the same order Code, Id
            // and Total (SubTotal plus VatAmount), so any row can stand for the order.
            var termFilter = string.Format("SELECT DISTINCT \"Documents\".\"Id\", \"Documents\".\"Code\", payment.\"DocumentId\" as \"PaymentId\",(\"Documents\".\"SubTotal\"+\"Documents\".\"VatAmount\") as \"Total\", \"Documents\".\"IntegrationResponseId\" as \"TransactionKey\",\"DocumentItems\".\"ProductId\",p.\"Name\",\"Quantity\",\"PricePerUnit\",\"VoucherValue\" as \"Discount\",\"DocumentItems\".\"Id\" as \"DocumentItemId\" FROM \"Documents\" left join \"DocumentItems\" on \"Documents\".\"Id\" = \"DocumentItems\".\"DocumentId\" LEFT JOIN \"Documents\" payment on \"Documents\".\"Id\" = payment.\"DocumentId\" LEFT JOIN \"Products\" p on \"DocumentItems\".\"ProductId\" = p.\"Id\" LEFT JOIN \"Tables\" t on \"Documents\".\"SalesOrder_TableId\" = t.\"Id\" WHERE \"Documents\".\"Discriminator\"='SalesOrder' and \"Documents\".\"Id\"='{0}'", Id);

            // The joined payment column always equals the order Id, so several payments yield
            // identical rows, which DISTINCT merges into one per item.
            var result = this.Context.OrderDetailsModel.FromSqlRaw(termFilter).ToList();

            return result;
        }
    }
}
