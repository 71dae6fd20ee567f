using Dralaza.Pos.Entities.Reports;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
	/// <summary>
	/// Stock change reports.
	/// </summary>
	public interface IStockChangeReportRepository : IGenericRepository<StockChangeReport>
	{
	}
}
