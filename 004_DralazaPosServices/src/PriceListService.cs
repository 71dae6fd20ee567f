/*
 * Handles price lists themselves: listing, creating, editing and deleting them, and seeding their
 * entries. CreateBackupList and SetProductToLists build PriceListItem rows directly through the
 * item repository, taking the product's price as the starting price. Update hands activation work
 * to the list repository before it saves the edited list.
 */
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Services.Contracts;

namespace Dralaza.Pos.Services;

public partial class PriceListService : IPriceListService
{
    private readonly IPriceListRepository _repository;
    private readonly IPriceListItemRepository _itemRepository;
    /// <summary>
    /// In the shown code, only CreateBackupList reads this field.
    /// </summary>
    private readonly IProductRepository _productRepository;

    public PriceListService(IPriceListRepository repository, IPriceListItemRepository itemRepository, IProductRepository productRepository)
    {
        _repository = repository;
        _itemRepository = itemRepository;
        _productRepository = productRepository;
    }



    public IEnumerable<PriceList> Search()
    {
        // Sorting BackupFlag in descending order puts backup lists (true) ahead of ordinary ones.
        // ToList runs the query at once instead of deferring it.
        return _repository.Search(null).AsNoTracking().OrderByDescending(e => e.BackupFlag).ToList();
    }

    public PriceList Details(Guid id)
    {
        return _repository.Details(id);
    }

    public PriceList Create(PriceList priceList)
    {
        priceList.Id = Guid.NewGuid();

        return _repository.Create(priceList);
    }

    public IEnumerable<PriceList> CreateBackupList()
    {
        PriceList backupList = new()
        {
            Id = Guid.NewGuid(),
            Name = "Backup",
            BackupFlag = true,
            Active = true,
        };
        _repository.Create(backupList);

        // Only active, non-deleted products are copied. For example, three such products give the
        // new list three entries, each at that product's current Price.
        List<Product> products = _productRepository.Search(null).AsNoTracking().Where(e => !e.Deleted &&  e.Active).ToList();
        for (int i = 0; i < products.Count(); i++)
        {
            PriceListItem priceListItem = new()
            {
                Id = Guid.NewGuid(),
                Price = products[i].Price,
                ProductId = products[i].Id,
                PriceListId = backupList.Id,
            };
            _itemRepository.Create(priceListItem);
        }

        return Search();
    }

    public void SetProductToLists(Product product)
    {
        // Every list gets an entry, whether or not it is active, and no check is made for an
        // existing entry for this product.
        List<PriceList> priceLists = _repository.Search(null).ToList();
        for (int i = 0; i < priceLists.Count; i++)
        {
            PriceListItem priceListItem = new()
            {
                Id = Guid.NewGuid(),
                Price = product.Price,
                ProductId = product.Id,
                PriceListId = priceLists[i].Id,
            };
            _itemRepository.Create(priceListItem);
        }
    }

    public PriceList Update(Guid id, PriceList priceList)
    {
        PriceList oldPriceList = Details(id);

        bool flag = false;

        if (oldPriceList.Name != priceList.Name)
        {
            oldPriceList.Name = priceList.Name;
            flag = true;
        }
        if (oldPriceList.Active != priceList.Active)
        {
            oldPriceList.Active = priceList.Active;
            flag = true;
        }

        // This branch depends on the incoming Active value, so it runs on every update that sends
        // Active true, even when the list was already active. Both repository calls happen before
        // the edited list is saved.
        if (priceList.Active)
        {
            _repository.MakePriceListsInactive(id);

            _repository.UpdateProductPrices(id); 
        }

        if (flag)
        {
            _repository.Update(oldPriceList);
        }

        return oldPriceList;
    }

    public void Delete(Guid id)
    {
        _repository.Delete(id);
    }
}
