/*
 * Adds listing all menus as fetch models and finding the menu for a product id.
 */
using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
    public interface IMenuRepository : IGenericRepository<Menu>
    {
        List<MenuFetchModel> GetMenus();
        Menu ProductMenu(Guid ProductId);
    }
}
