using Dralaza.Pos.Entities.Reports;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
	/// <summary>
	/// Employee reports.
	/// </summary>
	public interface IEmployeeReportRepository : IGenericRepository<EmployeeReport>
	{
	}
}
