using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
	/// <summary>
	/// Banks.
	/// </summary>
	public interface IBankRepository : IGenericRepository<Bank>
	{
	}
}
