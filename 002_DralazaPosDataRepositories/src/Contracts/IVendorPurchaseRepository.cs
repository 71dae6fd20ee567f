/*
 * Declares the vendor purchase store: the generic operations, plus a list and its totals filtered
 * by an optional date and a search text, closing by id, and Number.
 */
using Dralaza.Pos.Entities;
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
	/// <summary>
	/// Purchases from vendors.
	/// </summary>
	public interface IVendorPurchaseRepository : IGenericRepository<VendorPurchase>
	{
		List<VendorPurchaseListModel> VendorPurchasesList(DateTime? paginationValue, string searchValue);

		VendorPurchaseListTotalsModel VendorPurchasesListTotals(DateTime? paginationValue, string searchValue);

		VendorPurchase Close(Guid id);

		int Number();
	}
}
