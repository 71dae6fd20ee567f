/*
 * Adds a raw fetch of the menu items that belong to one menu id.
 */
using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
    public interface IMenuItemRepository : IGenericRepository<MenuItem>
    {
        List<MenuItemsFetchModel> GetMenuItemsRaw(Guid MenuId);
    }
}
