/*
 * Manages add-ons attached to a parent product, each pointing at another product with a quantity.
 * Update copies the changed fields onto the stored add-on and uses the product service to keep its
 * Product navigation in step with ProductId. It validates the add-on before saving.
 */
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Services.Contracts;

namespace Dralaza.Pos.Services;

public class ProductAddonService : IProductAddonService
{
    private readonly IProductAddonRepository _repository;
    private readonly IProductService _productService;

    public ProductAddonService(IProductAddonRepository repository, IProductService productService)
    {
        _repository = repository;
        _productService = productService;
    }

    public IEnumerable<ProductAddon> Search(Guid parentProductId)
    {
        // Deferred query; each add-on's product is loaded with its category and unit.
        return _repository.Search(null).Where(e => e.ParentProductId == parentProductId)
            .Include(e => e.Product).ThenInclude(p => p.Category)
            .Include(e => e.Product).ThenInclude(p => p.Unit);
    }

    public ProductAddon Details(Guid id)
    {
        return _repository.Details(id);
    }

    public ProductAddon Create(ProductAddon productAddon)
    {
        productAddon.Id = Guid.NewGuid();

        return _repository.Create(productAddon);
    }

    public ProductAddon Update(Guid id, ProductAddon productAddon)
    {
        ProductAddon oldProductAddon = Details(id);

        bool flag = false;

        if (oldProductAddon.ProductId != productAddon.ProductId)
        {
            oldProductAddon.ProductId = productAddon.ProductId;
            // If IsNullOrEmpty judges the new id null or empty, the navigation is cleared.
            // Otherwise the product is fetched, so the entity matches its new key.
            oldProductAddon.Product = !oldProductAddon.ProductId.IsNullOrEmpty() ? _productService.Details(productAddon.ProductId.Value) : null;
            flag = true;
        }

        if (oldProductAddon.Quantity != productAddon.Quantity)
        {
            oldProductAddon.Quantity = productAddon.Quantity;
            flag = true;
        }

        // Validation and the write happen only when ProductId or Quantity actually changed.
        if (flag)
        {
            oldProductAddon.IsValid(false);
            _repository.Update(oldProductAddon);
        }

        return oldProductAddon;
    }

    public void Delete(Guid id)
    {
        _repository.Delete(id);
    }

}
