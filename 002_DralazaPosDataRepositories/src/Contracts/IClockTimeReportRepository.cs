using Dralaza.Pos.Entities.Reports;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
	/// <summary>
	/// Clock time reports.
	/// </summary>
	public interface IClockTimeReportRepository : IGenericRepository<ClockTimeReport>
	{
	}
}
