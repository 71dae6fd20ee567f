/*
 * Declares create, read, update and delete for menus, a fetch-model listing of all menus, and
 * finding the menu for a given product id.
 */
using Dralaza.Pos.Entities;
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Services.Contracts
{
    public interface IMenuService
    {
        IEnumerable<Menu> Search();
        Menu Details(Guid id);
        Menu Create(Menu menu);
        Menu Update(Guid id, Menu menu);
        void Delete(Guid id);
        List<MenuFetchModel> GetMenus();
        Menu ProductMenu(Guid ProductId);
    }
}
