/*
 * Fetches a menu's items, flattened with their product, category and VAT level, in one raw query
 * mapped to MenuItemsFetchModel.
 */
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories;

public class MenuItemRepository : GenericRepository<MenuItem>, IMenuItemRepository
{
	public MenuItemRepository(PosDbContext context) : base(context) { }

	public List<MenuItemsFetchModel> GetMenuItemsRaw(Guid MenuId) {

		// Inner joins drop any item whose product, category or VAT row is missing. No ORDER BY is
		// applied; ProductOrder and CategoryMenuOrder are returned as columns so callers can sort.
		// An unknown menu id gives an empty list.
		var sqlRaw = "select Item.\"Id\" as \"MenuItemId\", Item.\"MenuId\", P.\"Name\" as \"ProductName\", P.\"Barcode\" as \"ProductBarcode\", P.\"Order\" as \"ProductOrder\", P.\"Recipe\" as \"ProductRecipe\", P.\"ProductImage\", P.\"IsDynamicCombo\", P.\"IsMultiCombo\", P.\"Price\", P.\"VatId\", P.\"Id\" as \"ProductId\", P.\"IsCombo\", P.\"CourseSpliter\", P.\"DynamicQuantityFlag\", P.\"DynamicQuantity\", P.\"StaffPrice\", P.\"HasVouchers\", P.\"ServiceFee\" as \"ProductServiceFee\", P.\"IntegrationData\", V.\"Level\" as \"Vat\", C.\"Id\" as \"CategoryId\", C.\"Color\" as \"CategoryColor\", C.\"MenuOrder\" as \"CategoryMenuOrder\", C.\"Name\" as \"CategoryName\" from \"MenuItems\" Item inner join \"Products\" P on Item.\"ProductId\" = P.\"Id\" inner join \"ProductCategories\" C on P.\"CategoryId\" = C.\"Id\" inner join \"Vats\" V on P.\"VatId\" = V.\"Id\" where  Item.\"MenuId\"='"+ MenuId.ToString() + "'";
		return Context.MenuItemsFetchModel.FromSqlRaw(sqlRaw).ToList();
	}
}
