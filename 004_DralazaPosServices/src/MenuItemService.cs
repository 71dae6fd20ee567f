/*
 * Links products to menus through menu items stored by a repository. Search loads each item with
 * its product, category and VAT. CreateBulk adds only product and menu pairs not already stored,
 * and SaveProductMenuItem replaces an existing pair with a fresh row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Services.Contracts;

namespace Dralaza.Pos.Services
{
	public class MenuItemService : IMenuItemService
	{
		private readonly IMenuItemRepository _repository;
		public MenuItemService(IMenuItemRepository repository)
		{
			this._repository = repository;
		}
		public IEnumerable<MenuItem> Search(Guid menuId)
		{
			// Product is included twice so that ThenInclude can branch to both Category and Vat,
			// and each item comes back with both loaded.
			return this._repository.Search().Where(e => e.MenuId == menuId)
				   .Include(c => c.Product)
				   .ThenInclude(d => d.Category)
				   .Include(c => c.Product)
				   .ThenInclude(f => f.Vat);
		}

		public List<MenuItemsFetchModel> Fetch(Guid menuId)
		{
			return this._repository.GetMenuItemsRaw(menuId);
		}

		public MenuItem Details(Guid id)
		{
			return this._repository.Details(id);
		}

		public MenuItem Create(MenuItem menuItem)
		{
			menuItem.Id = Guid.NewGuid();
			return this._repository.Create(menuItem);
		}

		public IEnumerable<MenuItem> CreateBulk(Guid menuId, List<MenuItem> menuItems)
		{
			for (var i = 0; i < menuItems.Count; i++)
			{
				// The duplicate check uses each item's own MenuId, not the menuId argument, which
				// only selects what is returned. For example, three items of which one pairs with
				// a product already on its menu create two rows.
				var ifExist = this._repository.Search().FirstOrDefault(e => e.MenuId == menuItems[i].MenuId && e.ProductId == menuItems[i].ProductId);
				if (ifExist == null)
				{
					menuItems[i].Id = Guid.NewGuid();
					this._repository.Create(menuItems[i]);
				}
			}
			return this.Search(menuId);
		}

		public MenuItem Update(Guid id, MenuItem menuItem)
		{
			var currentMenuItem = this.Details(id);

			// Only MenuId and ProductId are compared, and other fields of the input are ignored.
			var somethingChanged = false;
			if (currentMenuItem.MenuId != menuItem.MenuId)
			{
				currentMenuItem.MenuId = menuItem.MenuId;
				somethingChanged = true;
			}

			if (currentMenuItem.ProductId != menuItem.ProductId)
			{
				currentMenuItem.ProductId = menuItem.ProductId;
				somethingChanged = true;
			}

			if (somethingChanged)
			{
				this._repository.Update(currentMenuItem);
			}

			return currentMenuItem;
		}

		public void SaveProductMenuItem(MenuItem menuItem)
		{
			var currentMenuItem = this._repository.Search().Where(e => e.ProductId == menuItem.ProductId && e.MenuId == menuItem.MenuId).FirstOrDefault();
			if (currentMenuItem != null)
			{
				// The old row is deleted rather than updated, so the pair always ends up with a
				// new Id.
				this._repository.Delete(currentMenuItem.Id);

			}
			menuItem.Id = Guid.NewGuid();
			this._repository.Create(menuItem);
		}

		public void Delete(Guid id)
		{
			this._repository.Delete(id);
		}
	}
}
