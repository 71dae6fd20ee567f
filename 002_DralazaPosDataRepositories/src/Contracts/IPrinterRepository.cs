/*
 * Printer repository contract adding two fiscal printer setup calls, one that also sets language
 * and one by country.
 */
using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
    public interface IPrinterRepository : IGenericRepository<Printer>
    {
        void SetFiscalPrintersAndLanguage();
        void SetFiscalPrintersByCountry();
    }
}
