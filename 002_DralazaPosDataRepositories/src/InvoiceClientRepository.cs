/*
 * Looks up invoice clients directly by id or through the sales order they belong to, using tracked
 * queries.
 */
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories;

public class InvoiceClientRepository : GenericRepository<InvoiceClient>, IInvoiceClientRepository {
	public InvoiceClientRepository(PosDbContext context) : base(context) { }


	public InvoiceClient GetInvoiceClientByOrderId(Guid PaymentId) {
		// PaymentId is matched against the sales order's Id; the result is null when the order is
		// missing or has no matching client.
		var client = from k in Context.SalesOrders
					 join ic in Context.InvoiceClients on k.InvoiceClientId equals ic.Id
					 where k.Id.Equals(PaymentId)
					 select ic;

		return client.FirstOrDefault();
	}

	public InvoiceClient GetInvoiceClientById(Guid invoiceClientId) {
		return Context.InvoiceClients.Where(k => k.Id.Equals(invoiceClientId)).FirstOrDefault();

	}
}
