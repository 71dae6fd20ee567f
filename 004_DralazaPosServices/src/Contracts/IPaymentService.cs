/*
 * Declares payment operations keyed by payment id or sales document id: listing, creating,
 * closing, updating and deleting payments, refreshing a document's fiscal payment, attaching an
 * invoice client and optional invoice number to one payment or to many sales orders, and changing
 * an online payment.
 */
using Dralaza.Pos.Entities;
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Services.Contracts
{
    public interface IPaymentService
    {
        IEnumerable<Payment> Search(Guid documentId);
        Payment Details(Guid id);
        Payment Create(Payment payment);
        Payment Close(Guid id);
        Payment Update(Guid id, Payment payment);
        Payment UpdateFiscalPayment(Guid documentId);
        void Delete(Guid id);
        Payment SearchByOrderId(Guid documentId);
        bool UpdatePayment(Payment payment, Guid InvoiceClientId, int? invoiceNo);
        void UpdatePayments(List<Guid> salesOrderIds, Guid invoiceClientId, bool noVat, int? invoiceNo);
        object ChangeOnlinePayment(Guid salesOrderId, int paymentMethod, Guid? bankId, string spotId, PaymentTypeModel paymentTypeModel, PaymentTypeModel paymentTypeModelPrevious, string transactionId);
    }
}
