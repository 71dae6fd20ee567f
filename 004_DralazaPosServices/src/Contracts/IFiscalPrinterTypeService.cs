/*
 * Declares create, read, update and delete for fiscal printer types, with search optionally
 * narrowed to one country through a nullable country id.
 */
using Dralaza.Pos.Entities;
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Services.Contracts
{
    public interface IFiscalPrinterTypeService
    {
        IEnumerable<FiscalPrinterType> Search(Guid? countryId);
        FiscalPrinterType Details(Guid id);
        FiscalPrinterType Create(FiscalPrinterType fiscalPrinterType);
        FiscalPrinterType Update(Guid id, FiscalPrinterType fiscalPrinterType);
        void Delete(Guid id);
    }
}
