/*
 * Declares synchronous vendor purchase item operations; creation takes a parent purchase Guid and
 * a list, and returns a list.
 */
using System;
using System.Collections.Generic;
using Dralaza.Pos.Entities;

#nullable enable

namespace Dralaza.Pos.Services.Contracts
{
    public interface IVendorPurchaseItemService
    {
        IEnumerable<VendorPurchaseItem> Search(Guid salesOrderId);

        /// <summary>
        /// Takes a product Guid and returns a whole item, not a bare price value.
        /// </summary>
        VendorPurchaseItem ProductLastPurchasedPrice(Guid productId);

        VendorPurchaseItem Details(Guid id);

        List<VendorPurchaseItem> Create(Guid vendorPurchaseId, List<VendorPurchaseItem> vendorPurchaseItem);

        VendorPurchaseItem Update(Guid id, VendorPurchaseItem vendorPurchaseItem);

        void Delete(Guid id);
    }
}
