/*
 * Thin service over the fiscal printer type repository: it lists types, optionally for a single
 * country, creates them with a fresh Id, and updates or deletes them by Id.
 */
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Services.Contracts;

namespace Dralaza.Pos.Services;

public class FiscalPrinterTypeService : IFiscalPrinterTypeService
{
    private readonly IFiscalPrinterTypeRepository _repository;

    public FiscalPrinterTypeService(IFiscalPrinterTypeRepository repository)
    {
        _repository = repository;
    }

    public IEnumerable<FiscalPrinterType> Search(Guid? countryId)
    {
        // A null countryId returns every type; otherwise only types whose CountryId equals it.
        if (!countryId.HasValue)
            return _repository.Search();
        return _repository.Search().Where(e => e.CountryId == countryId);
    }

    public FiscalPrinterType Details(Guid id)
    {
        return _repository.Details(id);
    }

    public FiscalPrinterType Create(FiscalPrinterType fiscalPrinterType)
    {
        // Any Id supplied by the caller is replaced.
        fiscalPrinterType.Id = Guid.NewGuid();
        return _repository.Create(fiscalPrinterType);
    }

    public FiscalPrinterType Update(Guid id, FiscalPrinterType fiscalPrinterType)
    {
        // Name, NormalizedName and CountryId are copied when they differ, and the repository is
        // called only if one changed; NormalizedName is the value EmployeeService compares with
        // "fature.al".
        var boFiscalPrinterType = Details(id);
        var isModified = false;

        if (boFiscalPrinterType.Name != fiscalPrinterType.Name)
        {
            boFiscalPrinterType.Name = fiscalPrinterType.Name;
            isModified = true;
        }

        if (boFiscalPrinterType.NormalizedName != fiscalPrinterType.NormalizedName)
        {
            boFiscalPrinterType.NormalizedName = fiscalPrinterType.NormalizedName;
            isModified = true;
        }

        if (boFiscalPrinterType.CountryId != fiscalPrinterType.CountryId)
        {
            boFiscalPrinterType.CountryId = fiscalPrinterType.CountryId;
            isModified = true;
        }

        if (isModified)
        {
            _repository.Update(boFiscalPrinterType);
        }

        return boFiscalPrinterType;
    }

    public void Delete(Guid id)
    {
        _repository.Delete(id);
    }
}
