using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
	/// <summary>
	/// Product addons.
	/// </summary>
	public interface IProductAddonRepository : IGenericRepository<ProductAddon>
	{
	}
}
