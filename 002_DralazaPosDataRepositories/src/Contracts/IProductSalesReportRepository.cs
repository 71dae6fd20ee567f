using Dralaza.Pos.Entities.Reports;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
	/// <summary>
	/// Product sales reports.
	/// </summary>
	public interface IProductSalesReportRepository : IGenericRepository<ProductSalesReport>
	{
	}
}
