/*
 * Declares vendor purchase documents: CRUD, close, a list model and matching totals.
 */
using System;
using System.Collections.Generic;
using Dralaza.Pos.Entities;

#nullable enable

namespace Dralaza.Pos.Services.Contracts
{
    public interface IVendorPurchaseService
    {
        IEnumerable<VendorPurchase> Search();
        /// <summary>
        /// SearchList and VendorPurchasesListTotals take the same nullable DateTime paginationValue
        /// and searchValue pair, so callers can feed both from one filter.
        /// </summary>
        List<VendorPurchaseListModel> SearchList(DateTime? paginationValue, string searchValue);
        VendorPurchase Details(Guid id);
        VendorPurchase Create(VendorPurchase vendorPurchase);

        VendorPurchase Close(Guid id);

        VendorPurchase Update(Guid id, VendorPurchase vendorPurchase);

        void Delete(Guid id);

        VendorPurchaseListTotalsModel VendorPurchasesListTotals(DateTime? paginationValue,string searchValue);
    }
}
