using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
	/// <summary>
	/// Fiscal printer types.
	/// </summary>
	public interface IFiscalPrinterTypeRepository : IGenericRepository<FiscalPrinterType>
	{
	}
}
