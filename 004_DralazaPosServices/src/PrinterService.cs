/*
 * Create, read, update and delete for printer records, each linked to a fiscal printer type. Reads
 * eager-load that type. Update copies only the differing fields onto the stored record. Delete
 * turns any repository failure into a localized bad-request error. The two Set methods just
 * forward to repository routines.
 */
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Services.Contracts;

namespace Dralaza.Pos.Services;

public class PrinterService : IPrinterService
{
    private readonly IPrinterRepository _repository;
    private readonly IFiscalPrinterTypeRepository _fiscalPrinterTypeRepository;
    /// <summary>
    /// Supplies the localizer and the language code used for Delete's error message.
    /// </summary>
    private readonly PosConfig _posConfig;

    public PrinterService(IPrinterRepository repository, IFiscalPrinterTypeRepository fiscalPrinterTypeRepository, PosConfig posConfig)
    {
        _repository = repository;
        _fiscalPrinterTypeRepository = fiscalPrinterTypeRepository;
        _posConfig = posConfig;
    }

    public IEnumerable<Printer> Search()
    {
        // Returns a tracked, deferred query; nothing runs until the caller enumerates it.
        return _repository.Search(null).Include(e => e.FiscalPrinterType);
    }

    public Printer Details(Guid id)
    {
        return _repository.Details(id, e => e.Include(e => e.FiscalPrinterType));
    }

    public Printer Create(Printer printer)
    {
        printer.Id = Guid.NewGuid();
        return _repository.Create(printer);
    }

    public Printer Update(Guid id, Printer printer)
    {
        Printer oldPrinter = Details(id);

        bool flag = false;

        if (oldPrinter.Name != printer.Name)
        {
            oldPrinter.Name = printer.Name;
            flag = true;
        }
        if (oldPrinter.PrinterType != printer.PrinterType)
        {
            oldPrinter.PrinterType = printer.PrinterType;
            flag = true;
        }
        if (oldPrinter.Port != printer.Port)
        {
            oldPrinter.Port = printer.Port;
            flag = true;
        }
        if (oldPrinter.LetterDimensionType != printer.LetterDimensionType)
        {
            oldPrinter.LetterDimensionType = printer.LetterDimensionType;
            flag = true;
        }
        if (oldPrinter.LetterDimensionValue != printer.LetterDimensionValue)
        {
            oldPrinter.LetterDimensionValue = printer.LetterDimensionValue;
            flag = true;
        }
        if (oldPrinter.DynamicPath != printer.DynamicPath)
        {
            oldPrinter.DynamicPath = printer.DynamicPath;
            flag = true;
        }

        if (oldPrinter.FiscalPrinterTypeId != printer.FiscalPrinterTypeId)
        {
            // The navigation property is replaced together with the foreign key, so the returned
            // printer does not keep showing the old type's data.
            oldPrinter.FiscalPrinterType = printer.FiscalPrinterType;
            oldPrinter.FiscalPrinterTypeId = printer.FiscalPrinterTypeId;
            flag = true;
        }

        // When nothing differs, no write happens and the loaded entity is returned unchanged.
        // Otherwise the entity returned by the repository is handed back.
        return flag ? _repository.Update(oldPrinter) : oldPrinter;
    }

    public void Delete(Guid id)
    {
        try
        {
            _repository.Delete(id);
        }
        catch
        {
            // Every exception is caught, whatever its cause, and replaced by a bad-request error
            // without the original exception attached. The message is looked up as a key through
            // Localizator for the configured LanguageCode.
            throw new DralazaPosBadRequestException(_posConfig.Localizator.Get("Printeri nuk mund te fshihet sepse eshte duke u perdorur nga konfigurimi ose nga kategorite e produkteve", _posConfig.LanguageCode));
        }
    }

    public void SetFiscalPrintersAndLanguage()
    {
        _repository.SetFiscalPrintersAndLanguage();
    }

    public void SetFiscalPrintersByCountry()
    {
        _repository.SetFiscalPrintersByCountry();
    }

}
