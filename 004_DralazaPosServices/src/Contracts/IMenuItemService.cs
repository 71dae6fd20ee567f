/*
 * Declares menu item management scoped by menu id: searching and fetching items of one menu,
 * single-item create, read, update and delete, bulk creation into one menu, and saving a product's
 * menu item.
 */
using Dralaza.Pos.Entities;
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Services.Contracts
{
    public interface IMenuItemService
    {
        IEnumerable<MenuItem> Search(Guid menuId);
        List<MenuItemsFetchModel> Fetch(Guid menuId);
        MenuItem Details(Guid id);
        MenuItem Create(MenuItem menuItem);
        MenuItem Update(Guid id, MenuItem menuItem);
        void Delete(Guid id);
        IEnumerable<MenuItem> CreateBulk(Guid menuId, List<MenuItem> menuItems);
        void SaveProductMenuItem(MenuItem menuItem);
    }
}
