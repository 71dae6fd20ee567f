/*
 * Keeps general printer assignments as a full replace: Create clears the table and writes one row
 * per printer Id from each of three lists, and Search returns the rows with their Printer loaded.
 */
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Services.Contracts;
using Microsoft.EntityFrameworkCore;

namespace Dralaza.Pos.Services;

public class GeneralPrinterService : IGeneralPrinterService
{
    private readonly IGeneralPrinterRepository _repository;

    public GeneralPrinterService(IGeneralPrinterRepository repository)
    {
        _repository = repository;
    }

    public IEnumerable<GeneralPrinter> Search()
    {
        return _repository.Search().Include(e => e.Printer);
    }

    public void Create(ReplicatePrinters printers)
    {
        // Removing existing rows first makes the given lists the whole set; a printer Id named in
        // several lists gets one row per list, tagged general, total or invoice.
        _repository.DeleteAll();
        _repository.CreateBulk(printers.GeneralPrinters.Select(printerId => new GeneralPrinter
        {
            Id = Guid.NewGuid(), PrinterId = printerId, Type = "general"
        }).ToList());
        _repository.CreateBulk(printers.TotalPrinters.Select(printerId => new GeneralPrinter
        {
            Id = Guid.NewGuid(), PrinterId = printerId, Type = "total"
        }).ToList());
        _repository.CreateBulk(printers.RegularInvoicePrinters.Select(printerId => new GeneralPrinter
        {
            Id = Guid.NewGuid(), PrinterId = printerId, Type = "invoice"
        }).ToList());
    }

    public void Delete(Guid id)
    {
        _repository.Delete(id);
    }
}
