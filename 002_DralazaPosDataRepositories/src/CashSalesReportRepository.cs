/*
 * Repository for cash sales report rows, relying entirely on the generic repository for its data
 * access.
 */
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities.Reports;

namespace Dralaza.Pos.Data.Repositories;

public class CashSalesReportRepository : GenericRepository<CashSalesReport>, ICashSalesReportRepository
{
    public CashSalesReportRepository(PosDbContext context)
        : base(context)
    {
    }
}
