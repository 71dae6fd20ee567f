/*
 * Declares price list management in two layers: the lists themselves, and their items, with single
 * and bulk item creation.
 */
using Dralaza.Pos.Entities;
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Services.Contracts
{
    public interface IPriceListService
    {
        IEnumerable<PriceList> Search();
        PriceList Details(Guid id);
        PriceList Create(PriceList entity);
        PriceList Update(Guid id, PriceList entity);
        void Delete(Guid id);

        /// <summary>
        /// Listing and bulk creation take the parent list id, while item delete and update take the
        /// item's own id; the members after these create a backup list, place a product on lists
        /// and set a product price on the active list.
        /// </summary>
        IEnumerable<PriceListItem> SearchItems(Guid priceListId);
        PriceListItem CreateItem(PriceListItem priceListItem);
        IEnumerable<PriceListItem> CreateBulk(Guid priceListId, List<PriceListItem> priceListItems);
        void DeleteItem(Guid id);
        PriceListItem UpdateItem(Guid id, PriceListItem priceListItem);
        IEnumerable<PriceList> CreateBackupList();
        void SetProductToLists(Product product);
        void UpdateProductPriceActiveList(Guid productId, double price);
    }
}
