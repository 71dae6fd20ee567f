using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
	/// <summary>
	/// Audit events.
	/// </summary>
	public interface IAuditEventRepository : IGenericRepository<AuditEvent>
	{
	}
}
