/*
 * Adds to the generic Audit repository a query for deleted records between two dates.
 */
using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
    public interface IAuditRepository : IGenericRepository<Audit>
    {
        List<object> AuditDeletedRecords(DateTime startDate, DateTime endDate);
    }
}
