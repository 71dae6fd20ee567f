/*
 * Adds two single InvoiceClient lookups, one by the id passed as PaymentId and one by invoice
 * client id.
 */
using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
    public interface IInvoiceClientRepository : IGenericRepository<InvoiceClient>
    {
        InvoiceClient GetInvoiceClientByOrderId(Guid PaymentId);
        InvoiceClient GetInvoiceClientById(Guid invoiceClientId);
    }
}
