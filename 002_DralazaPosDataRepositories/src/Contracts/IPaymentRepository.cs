/*
 * Payment repository contract adding calls that tie payments to an invoice client with an optional
 * invoice number, one at a time or by a list of sales order ids with a no-VAT flag, and that
 * change an online payment's method, bank and payment type.
 */
using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
    public interface IPaymentRepository : IGenericRepository<Payment>
    {
        bool UpdatePayment(Payment payment, Guid InvoiceClientId, int? invoiceNo);
        void UpdatePayments(List<Guid> salesOrderIds, Guid invoiceClientId, bool noVat, int? invoiceNo);
        dynamic ChangeOnlinePayment(Guid salesOrderId, int paymentMethod, Guid? bankId, string spotId, PaymentTypeModel paymentTypeModel, PaymentTypeModel paymentTypeModelPrevious, string transactionId);
    }
}
