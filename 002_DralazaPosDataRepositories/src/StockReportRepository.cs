/*
 * Exposes stock report entities through the generic repository and adds no queries of its own.
 */
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities.Reports;

namespace Dralaza.Pos.Data.Repositories;

public class StockReportRepository : GenericRepository<StockReport>, IStockReportRepository
{
       public StockReportRepository(PosDbContext context) : base(context)
       {
       }
}
