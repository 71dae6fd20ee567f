/*
 * Repository for audit events that adds nothing to the generic repository's operations over the
 * shared context.
 */
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories;

public class AuditEventRepository : GenericRepository<AuditEvent>, IAuditEventRepository
{
    public AuditEventRepository(PosDbContext context)
        : base(context)
    {
    }
}
