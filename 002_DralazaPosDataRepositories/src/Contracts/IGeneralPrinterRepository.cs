/*
 * Adds DeleteAll to the generic GeneralPrinter repository, reporting the outcome as a bool.
 */
using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
    public interface IGeneralPrinterRepository : IGenericRepository<GeneralPrinter>
    {
        bool DeleteAll();
    }
}
