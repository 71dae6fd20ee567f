/*
 * Manages the entries of a price list, each one tying a product to a price within one list. Reads
 * return untracked queries that include product details. Writes give each new entity a fresh Guid
 * id before passing it to the item repository. Updates copy only the fields that changed onto the
 * stored entity.
 */
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Services;

public partial class PriceListService
{

    /// <summary>
    /// Returns a deferred query, so the database is hit only when the caller enumerates it. Each
    /// result carries its product's category and VAT, and results are sorted by product name.
    /// </summary>
    public IEnumerable<PriceListItem> SearchItems(Guid priceListId)
    {
        return _itemRepository.Search(null)
            .Where(e => e.PriceListId == priceListId)
            .AsNoTracking()
            .Include(e => e.Product)
                .ThenInclude(d => d.Category)
            .Include(e => e.Product)
                .ThenInclude(f => f.Vat)
            .OrderBy(e => e.Product.Name);
    }

    public PriceListItem CreateItem(PriceListItem priceListItem)
    {
        priceListItem.Id = Guid.NewGuid();
        return _itemRepository.Create(priceListItem);
    }

    public IEnumerable<PriceListItem> CreateBulk(Guid priceListId, List<PriceListItem> priceListItems)
    {
        for (int i = 0; i < priceListItems.Count; i++)
        {
            // The duplicate check uses each item's own PriceListId, not the priceListId argument.
            // An item is skipped silently when its product already has an entry in that list.
            var itemExists = _itemRepository.Search(null).FirstOrDefault(e => e.PriceListId == priceListItems[i].PriceListId && e.ProductId == priceListItems[i].ProductId);
            if (itemExists is null)
            {
                priceListItems[i].Id = Guid.NewGuid();
                _itemRepository.Create(priceListItems[i]);
            }
        }

        // The result lists every entry of priceListId, including entries that existed before this
        // call.
        return SearchItems(priceListId);
    }

    public PriceListItem UpdateItem(Guid id, PriceListItem priceListItem)
    {
        PriceListItem oldPriceListItem = _itemRepository.Details(id);

        bool flag = false;

        if (oldPriceListItem.Price != priceListItem.Price)
        {
            oldPriceListItem.Price = priceListItem.Price;
            flag = true;
        }
        if (oldPriceListItem.ProductId != priceListItem.ProductId)
        {
            oldPriceListItem.ProductId = priceListItem.ProductId;
            flag = true;
        }
        if (oldPriceListItem.PriceListId != priceListItem.PriceListId)
        {
            oldPriceListItem.PriceListId = priceListItem.PriceListId;
            flag = true;
        }

        // Nothing is written when price, product and list all match the stored values.
        if (flag)
        {
            _itemRepository.Update(oldPriceListItem);
        }

        return oldPriceListItem;
    }

    public void DeleteItem(Guid id)
    {
        _itemRepository.Delete(id);
    }



    public void UpdateProductPriceActiveList(Guid productId, double price)
    {
        _repository.UpdateProductPriceActiveList(productId, price);
    }

}
