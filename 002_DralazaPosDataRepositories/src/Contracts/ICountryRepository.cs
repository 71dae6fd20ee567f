using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
	/// <summary>
	/// Countries.
	/// </summary>
	public interface ICountryRepository : IGenericRepository<Country>
	{
	}
}
