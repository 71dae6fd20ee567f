/*
 * Manages product categories with inherited activatable access plus methods that replace or delete
 * rows linked to a category: printers, displays, vouchers and happy-hour entries. Each method
 * queues removals and additions on the shared context, swallows any exception while doing so, and
 * reports through SaveChanges whether rows changed.
 */
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories;

public class ProductCategoryRepository : ActivatableGenericRepository<ProductCategory>, IProductCategoryRepository
{
    public ProductCategoryRepository(PosDbContext context) : base(context)
    {
    }

    /// <summary>
    /// Returns true only when the save changes a row, so an empty list or unknown ids give false.
    /// </summary>
    public bool RemovePrinters(List<Guid> ids)
    {
        try
        {
            var items = Context.ProductCategoryPrinter.Where(g => ids.Contains(g.Id));
            Context.ProductCategoryPrinter.RemoveRange(items);
        }
        catch
        {
        }

        return Context.SaveChanges() > 0;
    }

    public bool RemoveDisplays(Guid productCategoryId, string DeviceId, List<ProductCategoryDisplay> productCategoryDisplays)
    {

        try
        {
            // Incoming displays get fresh ids so they are inserted as new rows rather than matched
            // to stored ones.
            productCategoryDisplays.ForEach(gg => gg.Id = Guid.NewGuid());
            // Only displays of this category that belong to this device or to no device are
            // replaced.
            var items = Context.ProductCategoryDisplays.Where(g => g.ProductCategoryId == productCategoryId && (g.SourceDeviceId == null || g.SourceDeviceId == DeviceId));
            if (items.Any())
            {
                Context.ProductCategoryDisplays.RemoveRange(items);
                // The deletions are saved before the new rows are added; if the incoming list is
                // empty, the final save has nothing left and returns false.
                Context.SaveChanges();
                Context.ProductCategoryDisplays.AddRange(productCategoryDisplays);
            }
            else
            {
                if (productCategoryDisplays.Any())
                {
                    Context.ProductCategoryDisplays.AddRange(productCategoryDisplays);
                }
                else
                {
                    // Nothing to delete and nothing to add counts as success.
                    return true;
                }
            }
        }
        catch
        {
        }

        return Context.SaveChanges() > 0;
    }

    /// <summary>
    /// Listed vouchers are always queued for removal; the products' vouchers are removed as well
    /// only when the category HasVouchers and some exist.
    /// </summary>
    public bool RemoveVouchers(List<Guid> ids, ProductCategory category)
    {

        try
        {
            var items = Context.ProductsVouchers.Where(g => ids.Contains(g.Id));
            Context.ProductsVouchers.RemoveRange(items);

            // Products are loaded to collect their ids, which then filter voucher rows by
            // ProductId.
            var products = Context.Products.Where(e => e.CategoryId == category.Id);
            var productIds = new List<Guid>();
            foreach (var pr in products)
            {
                productIds.Add(pr.Id);
            }

            // When no product vouchers are found, or the category has no vouchers, the removals
            // of the listed ids are saved and true is returned.
            if (category.HasVouchers)
            {
                var pos = Context.ProductsVouchers.Where(g => productIds.Contains(g.ProductId.Value));
                if (pos.Count() > 0)
                {
                    Context.ProductsVouchers.RemoveRange(pos);
                }
                else 
                {
                    Context.SaveChanges();
                    return true;
                }
            }
            else
            {
                Context.SaveChanges();
                return true;
            }
        }
        catch
        {
        }
        return Context.SaveChanges() > 0;
    }
    
    public bool RemoveHappyHour(List<Guid> ids, ProductCategory category)
    {

        try
        {
            var items = Context.ProductHappyHour.Where(g => ids.Contains(g.Id));
            Context.ProductHappyHour.RemoveRange(items);

            var products = Context.Products.Where(e => e.CategoryId == category.Id);
            var productIds = new List<Guid>();
            foreach (var pr in products)
            {
                productIds.Add(pr.Id);
            }

            // The happy-hour rows of the category's products are gated by HasVouchers, the same
            // flag used for vouchers.
            if (category.HasVouchers)
            {
                var pos = Context.ProductHappyHour.Where(g => productIds.Contains(g.ProductId.Value));
                if (pos.Count() > 0)
                {
                    Context.ProductHappyHour.RemoveRange(pos);
                }
                else 
                {
                    // The removals queued above are saved before returning.
                    Context.SaveChanges();
                    return true;
                }
            }
            else
            {
                Context.SaveChanges();
                return true;
            }
        }
        catch
        {
        }
        return Context.SaveChanges() > 0;
    }
}
