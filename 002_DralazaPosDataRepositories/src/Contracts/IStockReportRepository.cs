using Dralaza.Pos.Entities.Reports;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
	/// <summary>
	/// Stock reports.
	/// </summary>
	public interface IStockReportRepository : IGenericRepository<StockReport>
	{
	}
}
