/*
 * Declares create, read, update and delete for invoice clients, plus lookups by fiscal number, by
 * a sales order id and by the invoice client's own id.
 */
using Dralaza.Pos.Entities;
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Services.Contracts
{
    public interface IInvoiceClientService
    {
        IEnumerable<InvoiceClient> Search();
        InvoiceClient SearchByFiscalNumber(string fiscalNumber);
        InvoiceClient Details(Guid id);
        InvoiceClient Create(InvoiceClient invoiceClient);
        InvoiceClient Update(Guid id, InvoiceClient invoiceClient);
        InvoiceClient GetInvoiceClientByOrderId(Guid SalesOrderId);
        InvoiceClient GetInvoiceClientById(Guid invoiceCLientId);
        void Delete(Guid id);
    }
}
