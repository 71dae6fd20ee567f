/*
 * Stores the clients named on invoices, with lookups by fiscal number, by Id and by sales order,
 * plus a field-by-field update that writes to the repository only when something changed. Create
 * assigns a new Id, and the order and Id lookups pass straight to the repository.
 */
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Services.Contracts;

namespace Dralaza.Pos.Services;

public class InvoiceClientService : IInvoiceClientService
{
    private readonly IInvoiceClientRepository _repository;

    public InvoiceClientService(IInvoiceClientRepository repository)
    {
        _repository = repository;
    }

    public IEnumerable<InvoiceClient> Search()
    {
        return _repository.Search();
    }

    public InvoiceClient SearchByFiscalNumber(string fiscalNumber)
    {
        // Matches FiscalNumber exactly; if several clients share a number, the first one the
        // repository yields is returned, and null is returned when none match.
        return _repository.Search().Where(e => e.FiscalNumber == fiscalNumber).FirstOrDefault();
    }

    public InvoiceClient Details(Guid id)
    {
        return _repository.Details(id);
    }

    public InvoiceClient Create(InvoiceClient invoiceClient)
    {
        // The caller's Id is discarded, so every client gets a fresh Guid.
        invoiceClient.Id = Guid.NewGuid();
        return _repository.Create(invoiceClient);
    }

    public InvoiceClient GetInvoiceClientByOrderId(Guid SalesOrderId)
    {
        return _repository.GetInvoiceClientByOrderId(SalesOrderId);
    }

    /// <summary>
    /// Goes to a separate repository method from Details, which is the method Update uses.
    /// </summary>
    public InvoiceClient GetInvoiceClientById(Guid invoiceCLientId)
    {
        return _repository.GetInvoiceClientById(invoiceCLientId);
    }

    public InvoiceClient Update(Guid id, InvoiceClient invoiceClient)
    {
        // Update compares all eleven fields and copies the ones that differ, so callers must send
        // the full client: a null or empty value overwrites the stored one.
        var boInvoiceClient = Details(id);
        var isModified = false;

        if (boInvoiceClient.Name != invoiceClient.Name)
        {
            boInvoiceClient.Name = invoiceClient.Name;
            isModified = true;
        }

        if (boInvoiceClient.Address != invoiceClient.Address)
        {
            boInvoiceClient.Address = invoiceClient.Address;
            isModified = true;
        }

        if (boInvoiceClient.Telephone != invoiceClient.Telephone)
        {
            boInvoiceClient.Telephone = invoiceClient.Telephone;
            isModified = true;
        }

        if (boInvoiceClient.FiscalNumber != invoiceClient.FiscalNumber)
        {
            boInvoiceClient.FiscalNumber = invoiceClient.FiscalNumber;
            isModified = true;
        }

        if (boInvoiceClient.BusinessNumber != invoiceClient.BusinessNumber)
        {
            boInvoiceClient.BusinessNumber = invoiceClient.BusinessNumber;
            isModified = true;
        }

        if (boInvoiceClient.RegisterNumber != invoiceClient.RegisterNumber)
        {
            boInvoiceClient.RegisterNumber = invoiceClient.RegisterNumber;
            isModified = true;
        }

        if (boInvoiceClient.City != invoiceClient.City)
        {
            boInvoiceClient.City = invoiceClient.City;
            isModified = true;
        }

        if (boInvoiceClient.ContactPerson != invoiceClient.ContactPerson)
        {
            boInvoiceClient.ContactPerson = invoiceClient.ContactPerson;
            isModified = true;
        }

        if (boInvoiceClient.Email != invoiceClient.Email)
        {
            boInvoiceClient.Email = invoiceClient.Email;
            isModified = true;
        }

        if (boInvoiceClient.Website != invoiceClient.Website)
        {
            boInvoiceClient.Website = invoiceClient.Website;
            isModified = true;
        }

        if (boInvoiceClient.Type != invoiceClient.Type)
        {
            boInvoiceClient.Type = invoiceClient.Type;
            isModified = true;
        }

        // With no differences the repository is not called, and the loaded object is returned
        // unchanged.
        if (isModified)
        {
            _repository.Update(boInvoiceClient);
        }

        return boInvoiceClient;
    }

    public void Delete(Guid id)
    {
        // Removes the row by Id with no soft-delete fallback, unlike EmployeeService.Delete.
        _repository.Delete(id);
    }
}
