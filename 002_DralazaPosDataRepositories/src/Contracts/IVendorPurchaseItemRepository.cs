/*
 * Declares the vendor purchase line store: the generic operations, plus adding a list of lines
 * under one purchase id and updating one line.
 */
using Dralaza.Pos.Entities;
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
	/// <summary>
	/// Lines of purchases from vendors.
	/// </summary>
	public interface IVendorPurchaseItemRepository : IGenericRepository<VendorPurchaseItem>
	{
		List<VendorPurchaseItem> CreateItem(Guid vendorPurchaseId, List<VendorPurchaseItem> vendorPurchaseItem);

		VendorPurchaseItem UpdateItem(VendorPurchaseItem vendorPurchaseItem);
	}
}
