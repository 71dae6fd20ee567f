using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
	/// <summary>
	/// Price list items.
	/// </summary>
	public interface IPriceListItemRepository : IGenericRepository<PriceListItem>
	{
	}
}
