using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
	/// <summary>
	/// Product units, which can be switched on and off.
	/// </summary>
	public interface IProductUnitRepository : IActivatableGenericRepository<ProductUnit>
	{
	}
}
