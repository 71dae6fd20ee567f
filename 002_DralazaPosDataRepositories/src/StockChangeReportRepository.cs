/*
 * Gives StockChangeReport the shared GenericRepository operations over the given context, adding
 * no members of its own.
 */
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities.Reports;

namespace Dralaza.Pos.Data.Repositories
{
    public class StockChangeReportRepository : GenericRepository<StockChangeReport>, IStockChangeReportRepository
    {
        public StockChangeReportRepository(PosDbContext context) : base(context)
        {

        }
    }
}
