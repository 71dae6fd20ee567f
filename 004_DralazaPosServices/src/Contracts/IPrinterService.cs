/*
 * Declares create, read, update and delete for printers, plus two parameterless setup steps for
 * fiscal printers, one also covering language and one by country.
 */
using Dralaza.Pos.Entities;
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Services.Contracts
{
    public interface IPrinterService
    {
        IEnumerable<Printer> Search();
        Printer Details(Guid id);
        Printer Create(Printer printer);
        Printer Update(Guid id, Printer printer);
        void Delete(Guid id);
        void SetFiscalPrintersAndLanguage();
        void SetFiscalPrintersByCountry();
    }
}
