/*
 * Reads and writes menus through a repository. Search returns menus with their items, each item's
 * product, and that product's category and VAT, sorted by Order. Update copies only changed fields
 * onto the stored menu and saves only when one differed. GetMenus and ProductMenu pass straight to
 * the repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Services.Contracts;

namespace Dralaza.Pos.Services
{
	public class MenuService : IMenuService
	{
		private readonly IMenuRepository _repository;
		private readonly IPrinterService _printerService;
		public MenuService(IMenuRepository repository, IPrinterService printerService)
		{
			this._repository = repository;
			this._printerService = printerService;
		}

		public IEnumerable<Menu> Search()
		{
			// Each ThenInclude chain starts again from MenuItems so that Product can be followed
			// into both Category and Vat.
			return this._repository.Search().Include(e => e.MenuItems)
				   .ThenInclude(c => c.Product)
				   .ThenInclude(d => d.Category)
				   .Include(r => r.MenuItems)
				   .ThenInclude(f => f.Product)
				   .ThenInclude(t => t.Vat)
				   .OrderBy(e => e.Order);
		}

		public Menu Details(Guid id)
		{
			return this._repository.Details(id);
		}

		public Menu Create(Menu menu)
		{
			menu.Id = Guid.NewGuid();
			// The caller's Id is always replaced by a new one.
			return this._repository.Create(menu);
		}

		public Menu Update(Guid id, Menu menu)
		{
			var currentMenu = this.Details(id);

			var somethingChanged = false;
			if (currentMenu.Name != menu.Name)
			{
				currentMenu.Name = menu.Name;
				somethingChanged = true;
			}

			// When ParentId changes, the Parent navigation is reloaded to match, and it is cleared
			// when the new id is null or empty.
			if (currentMenu.ParentId != menu.ParentId)
			{
				currentMenu.ParentId = menu.ParentId;
				currentMenu.Parent = !menu.ParentId.IsNullOrEmpty() ? this._repository.Details(menu.ParentId.Value) : null;
				somethingChanged = true;
			}

			if (currentMenu.Active != menu.Active)
			{
				currentMenu.Active = menu.Active;
				somethingChanged = true;
			}
			if (currentMenu.Icon != menu.Icon)
			{
				currentMenu.Icon = menu.Icon;
				somethingChanged = true;

			}
			if (currentMenu.Order != menu.Order)
			{
				currentMenu.Order = menu.Order;
				somethingChanged = true;

			}

			if (currentMenu.Staff != menu.Staff)
			{
				currentMenu.Staff = menu.Staff;
				somethingChanged = true;

			}

			if (currentMenu.Barcode != menu.Barcode)
			{
				currentMenu.Barcode = menu.Barcode;
				somethingChanged = true;

			}

			// No validation runs here, unlike the maker and payment updates, and an unchanged menu
			// is returned without a write.
			if (somethingChanged)
			{
				this._repository.Update(currentMenu);
			}

			return currentMenu;
		}

		public void Delete(Guid id)
		{
			this._repository.Delete(id);
		}

		public List<MenuFetchModel> GetMenus()
		{
			return this._repository.GetMenus();
		}

		public Menu ProductMenu(Guid ProductId)
		{
			return this._repository.ProductMenu(ProductId);
		}
	}
}
