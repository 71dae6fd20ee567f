/*
 * Product-item service that sits between callers and the product-item repository. Search filters
 * items by parent product id and eager-loads each item's product with its category, unit and VAT,
 * plus the preselected product. Create assigns a new id before storing. Update loads the stored
 * item, copies over only the fields that differ and, when the product id changes, reloads the
 * product through the product service. It validates and writes only when at least one field
 * changed.
 */
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Services.Contracts;

namespace Dralaza.Pos.Services;

public class ProductItemService : IProductItemService
{
    private readonly IProductItemRepository _repository;
    /// <summary>
    /// Used only in Update, to reload the Product navigation after ProductId changes.
    /// </summary>
    private readonly IProductService _productService;

    public ProductItemService(IProductItemRepository repository, IProductService productService)
    {
        _repository = repository;
        _productService = productService;
    }

    /// <summary>
    /// The filter and includes build one Entity Framework query that runs when the result is
    /// enumerated. Product is included three times so that each ThenInclude can load a different
    /// related entity of it.
    /// </summary>
    public IEnumerable<ProductItem> Search(Guid parentProductId)
    {
        return _repository.Search()
            .Where(e => e.ParentProductId == parentProductId)
            .Include(e => e.Product)
            .ThenInclude(p => p.Category)
            .Include(e => e.Product)
            .ThenInclude(u => u.Unit)
            .Include(e => e.PreselectedProduct)
            .Include(e => e.Product)
            .ThenInclude(p => p.Vat);
    }

    public ProductItem Details(Guid id)
    {
        return _repository.Details(id);
    }

    /// <summary>
    /// Any Id set by the caller is overwritten, so each created item gets a new Guid.
    /// </summary>
    public ProductItem Create(ProductItem productItem)
    {
        productItem.Id = Guid.NewGuid();
        return _repository.Create(productItem);
    }

    public ProductItem Update(Guid id, ProductItem productItem)
    {
        var existingProductItem = Details(id);
        var needsUpdate = false;

        // Each field is compared separately, and only differing values are copied. For example, if
        // only Quantity goes from 1 to 2, just that field changes and needsUpdate becomes true.
        if (existingProductItem.ProductId != productItem.ProductId)
        {
            existingProductItem.ProductId = productItem.ProductId;
            // If the new ProductId is null or empty, the Product navigation is cleared. Otherwise
            // it is fetched, so the returned item carries the new product and not the old one.
            existingProductItem.Product = !existingProductItem.ProductId.IsNullOrEmpty() ? _productService.Details(productItem.ProductId.Value) : null;
            needsUpdate = true;
        }
        if (existingProductItem.Quantity != productItem.Quantity)
        {
            existingProductItem.Quantity = productItem.Quantity;
            needsUpdate = true;
        }
        if (existingProductItem.ComboPrice != productItem.ComboPrice)
        {
            existingProductItem.ComboPrice = productItem.ComboPrice;
            needsUpdate = true;
        }
        if (existingProductItem.IsDynamicCombo != productItem.IsDynamicCombo)
        {
            existingProductItem.IsDynamicCombo = productItem.IsDynamicCombo;
            needsUpdate = true;
        }
        if (existingProductItem.Order != productItem.Order)
        {
            existingProductItem.Order = productItem.Order;
            needsUpdate = true;
        }
        if (existingProductItem.PreselectedProductId != productItem.PreselectedProductId)
        {
            existingProductItem.PreselectedProductId = productItem.PreselectedProductId;
            needsUpdate = true;
        }
        if (existingProductItem.PreselectedQuantity != productItem.PreselectedQuantity)
        {
            existingProductItem.PreselectedQuantity = productItem.PreselectedQuantity;
            needsUpdate = true;
        }
        if (existingProductItem.LockQuantity != productItem.LockQuantity)
        {
            existingProductItem.LockQuantity = productItem.LockQuantity;
            needsUpdate = true;
        }
        if (existingProductItem.DoNotPrint != productItem.DoNotPrint)
        {
            existingProductItem.DoNotPrint = productItem.DoNotPrint;
            needsUpdate = true;
        }
        if (existingProductItem.StockDelivery != productItem.StockDelivery)
        {
            existingProductItem.StockDelivery = productItem.StockDelivery;
            needsUpdate = true;
        }
        if (existingProductItem.StockInHouse != productItem.StockInHouse)
        {
            existingProductItem.StockInHouse = productItem.StockInHouse;
            needsUpdate = true;
        }
        if (existingProductItem.StockTakeAway != productItem.StockTakeAway)
        {
            existingProductItem.StockTakeAway = productItem.StockTakeAway;
            needsUpdate = true;
        }

        // If no field differed, validation and the repository write are skipped, and the loaded
        // item is returned unchanged.
        if (needsUpdate)
        {
            // Validation runs on the merged item before it reaches the repository.
            existingProductItem.IsValid();
            _repository.Update(existingProductItem);
        }
        return existingProductItem;
    }

    public void Delete(Guid id)
    {
        _repository.Delete(id);
    }
}
