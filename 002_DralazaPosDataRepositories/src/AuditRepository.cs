using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories;

/// <summary>
/// Audit records use only the inherited generic operations.
/// </summary>
public class AuditRepository : GenericRepository<Audit>, IAuditRepository
{
    public AuditRepository(PosDbContext context)
        : base(context)
    {
    }
}
