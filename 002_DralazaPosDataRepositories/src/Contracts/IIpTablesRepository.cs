using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
	/// <summary>
	/// IP tables.
	/// </summary>
	public interface IIpTablesRepository : IGenericRepository<IpTable>
	{
	}
}
