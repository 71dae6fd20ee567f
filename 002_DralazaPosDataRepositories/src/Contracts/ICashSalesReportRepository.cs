using Dralaza.Pos.Entities.Reports;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
	/// <summary>
	/// Cash sales reports.
	/// </summary>
	public interface ICashSalesReportRepository : IGenericRepository<CashSalesReport>
	{
	}
}
