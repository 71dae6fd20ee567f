/*
 * Repository for clock time report rows, using only the generic repository's operations over the
 * shared context.
 */
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities.Reports;

namespace Dralaza.Pos.Data.Repositories;

public class ClockTimeReportRepository : GenericRepository<ClockTimeReport>, IClockTimeReportRepository
{
    public ClockTimeReportRepository(PosDbContext context)
        : base(context)
    {
    }
}
