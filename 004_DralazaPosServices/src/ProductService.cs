/*
 * Manages the product catalogue on top of the product repository. Queries skip soft-deleted rows
 * and eager-load related data. Create assigns a fresh id and code, adds the product to price lists
 * and sends it to the message broker in the background. Update loads the stored entity through
 * Details, copies each changed field onto it and saves it. Delete refuses while other products use
 * this one; otherwise it removes menu entries and product items and sets the Deleted flag. Broker
 * sync runs only when PosConfig has both a TenantId and an OrganizationalUnitId.
 */
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.MessageBroker.Models;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Services.Contracts;
using Dralaza.Pos.Web.MessageBroker;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Dralaza.Pos.Services
{
    /// <summary>
    /// Combines the product, menu item and product item repositories with the unit, category and
    /// price list services, so product changes reach menus, compounds and price lists in one place.
    /// </summary>
    public class ProductService : IProductService
    {
        private readonly IProductRepository _repository;
        private readonly IProductUnitService _productUnitService;
        private readonly IMenuItemRepository _menuItemRepository;
        private readonly IProductCategoryService _productCategoryService;
        private readonly IProductItemRepository _productItemRepository;
        private readonly IPriceListService _priceListService;
        /// <summary>
        /// Supplies the tenant and organizational unit ids that gate broker sync, and is handed to
        /// RMQAPI for each sync call.
        /// </summary>
        private readonly PosConfig _posConfig;

        public ProductService(IProductRepository repository,
            IProductUnitService productUnitService,
            IProductCategoryService productCategoryService,
            IMenuItemRepository menuItemRepository,
            IProductItemRepository productItemRepository,
            IPriceListService priceListService,
            PosConfig posConfig)
        {
            _repository = repository;
            _productUnitService = productUnitService;
            _productCategoryService = productCategoryService;
            _menuItemRepository = menuItemRepository;
            _productItemRepository = productItemRepository;
            _priceListService = priceListService;
            _posConfig = posConfig;
        }

        /// <summary>
        /// Picks a query by exact, case-sensitive match on filter: "Simple", "Compound" and
        /// "Service" restrict by ProductType, "menu" delegates to GetMenuProducts, and null or any
        /// other value returns every non-deleted product. Results are ordered by name and not
        /// tracked by the context, so editing them saves nothing. The query is deferred and runs
        /// when the caller enumerates it.
        /// </summary>
        public IEnumerable<Product> Search(string filter = null)
        {
            // The three type branches load Vat, Category, Maker and Unit with its ParentUnit, but
            // not vouchers or happy hours; only the default branch loads those.
            if (filter == "Simple")
                return _repository.Search()
                    .AsNoTracking()
                    .Where(e => e.ProductType == ProductType.Simple && e.Deleted == false)
                    .AsNoTracking()
                    .Include(r => r.Vat)
                    .AsNoTracking()
                    .Include(c => c.Category)
                    .AsNoTracking()
                    .Include(m => m.Maker)
                    .AsNoTracking()
                    .Include(u => u.Unit)
                    .ThenInclude(c => c.ParentUnit)
                    .AsNoTracking()
                    .OrderBy(e => e.Name);

            if (filter == "Compound")
                return _repository.Search().
                    AsNoTracking()
                    .Where(e => e.ProductType == ProductType.Compound && e.Deleted == false)
                    .AsNoTracking()
                    .Include(r => r.Vat)
                    .AsNoTracking()
                    .Include(c => c.Category)
                    .AsNoTracking()
                    .Include(m => m.Maker)
                    .AsNoTracking()
                    .Include(u => u.Unit)
                    .ThenInclude(c => c.ParentUnit)
                    .AsNoTracking()
                    .OrderBy(e => e.Name);

            if (filter == "Service")
                return _repository.Search().
                    AsNoTracking()
                    .Where(e => e.ProductType == ProductType.Service && e.Deleted == false)
                    .AsNoTracking()
                    .Include(r => r.Vat)
                    .AsNoTracking()
                    .Include(c => c.Category)
                    .AsNoTracking()
                    .Include(m => m.Maker)
                    .AsNoTracking()
                    .Include(u => u.Unit)
                    .ThenInclude(c => c.ParentUnit)
                    .AsNoTracking()
                    .OrderBy(e => e.Name);

            // The only branch that builds no query here, so deleted filtering and ordering depend
            // on GetMenuProducts.
            if (filter == "menu")
                return _repository.GetMenuProducts();

            // Default branch, also reached for a misspelled or differently cased filter such as
            // "simple". It additionally loads ProductsVouchers with each Voucher and
            // ProductHappyHour.
            return _repository.Search()
                .AsNoTracking()
                .Include(v => v.ProductsVouchers)
                .ThenInclude(g => g.Voucher)
                .AsNoTracking()
                .Where(e => e.Deleted == false)
                .AsNoTracking()
                .Include(r => r.Vat)
                .AsNoTracking()
                .Include(c => c.Category)
                .AsNoTracking()
                .Include(h => h.ProductHappyHour)
                .AsNoTracking()
                .Include(m => m.Maker)
                .AsNoTracking()
                .Include(u => u.Unit)
                .ThenInclude(c => c.ParentUnit)
                .AsNoTracking()
                .OrderBy(e => e.Name);
        }

        /// <summary>
        /// Same includes as the default Search branch, but keeps only products that have at least
        /// one ProductHappyHour row; the FirstOrDefault() != null test acts as an existence check.
        /// </summary>
        public IEnumerable<Product> SearchWithHappyHour()
        {
            return _repository.Search()
                .AsNoTracking()
                .Include(v => v.ProductsVouchers)
                .ThenInclude(g => g.Voucher)
                .AsNoTracking()
                .Include(h => h.ProductHappyHour)
                .AsNoTracking()
                .Include(m => m.Maker)
                .AsNoTracking()
                .Where(e => e.Deleted == false && e.ProductHappyHour.FirstOrDefault() != null)
                .AsNoTracking()
                .Include(r => r.Vat)
                .AsNoTracking()
                .Include(c => c.Category)
                .AsNoTracking()
                .Include(u => u.Unit)
                .ThenInclude(c => c.ParentUnit)
                .AsNoTracking()
                .OrderBy(e => e.Name);
        }

        /// <summary>
        /// Returns non-deleted products flagged as Ingredient, by name, with no related entities
        /// eager-loaded.
        /// </summary>
        public IEnumerable<Product> SearchIngredients()
        {
            return _repository.Search()
                .AsNoTracking()
                .Where(e => e.Deleted == false && e.Ingredient)
                .OrderBy(e => e.Name);
        }

        /// <summary>
        /// Passes straight through to the repository.
        /// </summary>
        public List<ProductsBarcode> GetProductsBarcode()
        {
            return _repository.GetProductsBarcode();
        }

        /// <summary>
        /// Loads one product with Vat, Category, Unit, vouchers, happy hours and Maker. Update
        /// relies on these collections being loaded to work out which voucher and happy hour rows
        /// to remove. Unlike Search, Unit's ParentUnit is not included.
        /// </summary>
        public Product Details(Guid id)
        {
            return _repository.Details(id, e => e
                .Include(v => v.Vat)
                .Include(r=>r.Category)
                .Include(u => u.Unit)
                .Include(c=>c.ProductsVouchers)
                   .Include(c=>c.ProductHappyHour)
                   .Include(c => c.Maker));
        }

        /// <summary>
        /// Any Id and Code set by the caller are replaced: Id gets a new GUID and Code a new random
        /// string. The product is passed to IsValid before it is saved.
        /// </summary>
        public Product Create(Product product)
        {
            product.Id = Guid.NewGuid();
            product.Code = Code();
            product.IsValid();

            var createProduct = _repository.Create(product);

            // Set price list
            _priceListService.SetProductToLists(product);
            try
            {
                // Syncs only when the repository returned an entity and both config ids are
                // non-empty; otherwise the product is saved locally and nothing is sent.
                if (createProduct != null && _posConfig.TenantId != Guid.Empty && _posConfig.OrganizationalUnitId != Guid.Empty)
                {
                    // sync items
                    var sync = new ProductSyncModel
                    {
                        OrganizationalUnitId = _posConfig.OrganizationalUnitId,
                        TenantId = _posConfig.TenantId,
                        Items = new List<ProductSyncItem>()
                    };

                    // The broker message carries only the Id and Name of the new product.
                    sync.Items.Add(new ProductSyncItem
                    {
                        Id = product.Id,
                        Name = product.Name
                    });

                    // The task is not awaited, so Create returns without waiting for the broker.
                    // The surrounding try covers building and scheduling the message, not work
                    // that runs inside the task.
                    Task.Factory.StartNew(() => new RMQAPI(_posConfig).SyncArticles(sync));
                }
            }
            catch {
                //rabbit may be down, ignore 
            }
            return createProduct;
        }

        /// <summary>
        /// Strips the dashes from a new GUID's text form: the 36-character 8-4-4-4-12 layout
        /// becomes 32 hex digits. Create calls it, and Update calls it whenever the name changes.
        /// </summary>
        private string Code()
        {
            return Guid.NewGuid().ToString().Replace("-", "");
        }

        /// <summary>
        /// Sends the whole catalogue from GetAllArticles to the broker on a background task. It
        /// uses the same config gate as Create and returns before the send finishes.
        /// </summary>
        public void Sync()
        {
            try
            {
                if (_posConfig.TenantId != Guid.Empty && _posConfig.OrganizationalUnitId != Guid.Empty)
                {

                    // The repository call runs inside the task, so it happens on another thread
                    // after Sync has returned.
                    Task.Factory.StartNew(() =>
                    {
                        //send products on background...
                        var sync = new ProductSyncModel
                        {
                            OrganizationalUnitId = _posConfig.OrganizationalUnitId,
                            TenantId = _posConfig.TenantId,
                            Items = _repository.GetAllArticles()
                        };


                        // An empty article list sends no message at all.
                        if (sync.Items.Count > 0)
                        {
                            new RMQAPI(_posConfig).SyncArticles(sync);
                        }
                    });
                }
            }catch {             
                //no need to . it is done in background in other thread
            }            
        }

        /// <summary>
        /// Copies each field of product that differs from the stored entity returned by
        /// Details(id), and sets changed for each one. id selects the row; product.Id is not used.
        /// The voucher and happy hour blocks set changed in both of their branches, so the save
        /// block below runs on every call.
        /// </summary>
        public Product Update(Guid id, Product product)
        {
            var prod = Details(id);

            var changed = false;

            // A rename also issues a new Code, so the code does not stay the same across name
            // changes.
            if (prod.Name != product.Name)
            {
                prod.Name = product.Name;
                prod.Code = Code();
                changed = true;
            }

            if (prod.Order != product.Order)
            {
                prod.Order = product.Order;
                changed = true;
            }



            if (prod.Price != product.Price)
            {
                prod.Price = product.Price;
                changed = true;
            }

            if (prod.InnerCode != product.InnerCode)
            {
                prod.InnerCode = product.InnerCode;
                changed = true;
            }

            if (prod.Barcode != product.Barcode)
            {
                prod.Barcode = product.Barcode;
                changed = true;
            }

            if (prod.ProductImage != product.ProductImage)
            {
                prod.ProductImage = product.ProductImage;
                changed = true;
            }

            if (prod.ProductType != product.ProductType)
            {
                prod.ProductType = product.ProductType;
                changed = true;
            }



            if (prod.StockDecrease != product.StockDecrease)
            {
                prod.StockDecrease = product.StockDecrease;
                changed = true;
            }

            if (prod.Active != product.Active)
            {
                prod.Active = product.Active;
                changed = true;
            }

            if (prod.CategoryId != product.CategoryId)
            {
                prod.CategoryId = product.CategoryId;
                // Category and Unit navigations are reloaded through their services from the new
                // id, or cleared when IsNullOrEmpty reports true for it. Vat and Maker, below,
                // take the navigation object the caller sent.
                prod.Category = product.CategoryId.IsNullOrEmpty() ? null : _productCategoryService.Details(product.CategoryId.Value);
                changed = true;
            }



            if (prod.VatId != product.VatId)
            {
                prod.VatId = product.VatId;
                prod.Vat = product.Vat;
                changed = true;
            }

            if (prod.UnitId != product.UnitId)
            {
                prod.UnitId = product.UnitId;
                prod.Unit = product.UnitId.IsNullOrEmpty() ? null : _productUnitService.Details(product.UnitId.Value);
                changed = true;
            }

            if (prod.Recipe != product.Recipe)
            {
                prod.Recipe = product.Recipe;
                changed = true;
            }

            if (prod.IsCombo != product.IsCombo)
            {
                prod.IsCombo = product.IsCombo;
                changed = true;
            }

            if (prod.IsDynamicCombo != product.IsDynamicCombo)
            {
                prod.IsDynamicCombo = product.IsDynamicCombo;
                changed = true;
            }

            if (prod.IsMultiCombo != product.IsMultiCombo)
            {
                prod.IsMultiCombo = product.IsMultiCombo;
                changed = true;
            }

            if (prod.HasVouchers != product.HasVouchers)
            {
                prod.HasVouchers = product.HasVouchers;
                changed = true;
            }

            // Voucher ids stored now but missing from the incoming list are deleted, then the
            // incoming list replaces the collection. Example: stored {A, B}, incoming {B, C}
            // removes [A] and leaves {B, C}. When prod has vouchers, product.ProductsVouchers must
            // be non-null or the Select throws.
            if (prod.ProductsVouchers != null)
            {
                var removeGuidVouchers = prod.ProductsVouchers.Select(g => g.Id).ToList().Where(g => !product.ProductsVouchers.Select(cp => cp.Id).Contains(g)).ToList();
                _repository.RemoveVouchers(removeGuidVouchers);//remove vouchers that were removed 
                prod.ProductsVouchers = product.ProductsVouchers;
                changed = true;
            }
            else
            {
                prod.ProductsVouchers = product.ProductsVouchers;
                changed = true;
            }
            // Deleted is copied only when the incoming value is true, so Update can soft-delete a
            // product but cannot restore one.
            if (product.Deleted)
            {
                prod.Deleted = product.Deleted;
                changed = true;
            }

            if (prod.DynamicQuantity != product.DynamicQuantity)
            {
                prod.DynamicQuantity = product.DynamicQuantity;
                changed = true;
            }

            if (prod.DynamicQuantityFlag != product.DynamicQuantityFlag)
            {
                prod.DynamicQuantityFlag = product.DynamicQuantityFlag;
                changed = true;
            }

            if (prod.StaffPrice != product.StaffPrice)
            {
                prod.StaffPrice = product.StaffPrice;
                changed = true;
            }

            if (prod.Tag != product.Tag)
            {
                prod.Tag = product.Tag;
                changed = true;
            }


            // Happy hours are reconciled the same way as vouchers: ids absent from the incoming
            // list go to RemoveHappyHour, and the incoming list replaces the collection. The same
            // non-null rule applies.
            if (prod.ProductHappyHour != null)
            {
                var removeProductHappyHour = prod.ProductHappyHour.Select(g => g.Id).ToList().Where(g => !product.ProductHappyHour.Select(cp => cp.Id).Contains(g)).ToList();
                _repository.RemoveHappyHour(removeProductHappyHour);//remove that were removed 
                prod.ProductHappyHour = product.ProductHappyHour;
                changed = true;
            }
            else
            {
                prod.ProductHappyHour = product.ProductHappyHour;
                changed = true;
            }

            if (prod.MakerId != product.MakerId)
            {
                prod.MakerId = product.MakerId;
                prod.Maker = product.Maker;
                changed = true;
            }

            if (prod.Doser != product.Doser)
            {
                prod.Doser = product.Doser;
                changed = true;
            }

            if (prod.StockThreshold != product.StockThreshold)
            {
                prod.StockThreshold = product.StockThreshold;
                changed = true;
            }

            if (prod.PriceType != product.PriceType)
            {
                prod.PriceType = product.PriceType;
                changed = true;
            }

            if (prod.PriceRule != product.PriceRule)
            {
                prod.PriceRule = product.PriceRule;
                changed = true;
            }

            if (prod.Ingredient != product.Ingredient)
            {
                prod.Ingredient = product.Ingredient;
                changed = true;
            }

            if (prod.CourseSpliter != product.CourseSpliter)
            {
                prod.CourseSpliter = product.CourseSpliter;
                changed = true;
            }

            if (prod.ServiceFee != product.ServiceFee)
            {
                prod.ServiceFee = product.ServiceFee;
                changed = true;
            }
            if (prod.PluCode != product.PluCode)
            {
                prod.PluCode = product.PluCode;
                changed = true;
            }

            if (prod.IntegrationData != product.IntegrationData)
            {
                prod.IntegrationData = product.IntegrationData;
                changed = true;
            }

            if (prod.IsExcludedVAT != product.IsExcludedVAT)
            {
                prod.IsExcludedVAT = product.IsExcludedVAT;
                changed = true;
            }

            if (prod.ExcludedVATCode != product.ExcludedVATCode)
            {
                prod.ExcludedVATCode = product.ExcludedVATCode;
                changed = true;
            }

            // IsValid(true) runs before saving. After the save, a product whose type is Simple or
            // Service has the product items linked to its id removed through DeleteProductItems,
            // so those two types keep none across an update.
            if (changed)
            {
                prod.IsValid(true);
                _repository.Update(prod);
                if (product.ProductType == ProductType.Simple || product.ProductType == ProductType.Service)
                {
                    _productItemRepository.DeleteProductItems(id);
                }
            }

            return prod;
        }

        /// <summary>
        /// Returns an empty string on success. If this product is a component of other products, it
        /// returns their names instead and changes nothing. Example: parents "Menu A" and "Combo B"
        /// give "Menu A, Combo B, " with a trailing separator. Deletion is soft: the row stays with
        /// Deleted set.
        /// </summary>
        public string Delete(Guid id)
        {
            var product = _repository.Details(id);
            // ParentProduct is included because its Name is read to build the refusal message.
            var productItem = _productItemRepository.Search().AsNoTracking().Include(e=>e.ParentProduct).AsNoTracking().Where(e => e.ProductId == id).AsNoTracking().ToList();
            if (productItem.Count > 0)
            {
                var message = "";
                foreach (var item in productItem)
                    message += item.ParentProduct.Name + ", ";
                return message;
            }
            // Menu entries that point at the product are deleted one at a time before it is
            // flagged, so menus no longer offer it.
            var menuItems = _menuItemRepository.Search().Where(e => e.ProductId == id).ToList();
            foreach (var item in menuItems)
            {
                _menuItemRepository.Delete(item.Id);
            }

            // Product items linked to this id are cleared, as in Update, before the Deleted flag
            // is saved.
            _productItemRepository.DeleteProductItems(id);
            product.Deleted = true;
            _repository.Update(product);
            return "";
        }

        /// <summary>
        /// Activate and Deactivate leave the active flag change to the repository and return what
        /// it returns.
        /// </summary>
        public Product Activate(Guid id)
        {
            return _repository.Activate(id);
        }

        public Product Deactivate(Guid id)
        {
            return _repository.Deactivate(id);
        }

        /// <summary>
        /// Returns active, non-deleted products in one category by name, with Category and Vat
        /// loaded. Unlike Search this query is tracked.
        /// </summary>
        public IEnumerable<Product> SearchProductsByCategory(Guid categoryId)
        {
            return _repository.Search().Where(e => e.Deleted == false && e.Active && e.CategoryId == categoryId)
                .Include(e => e.Category)
                .Include(e => e.Vat)
                .OrderBy(e => e.Name);
        }

        /// <summary>
        /// The repository builds the combo item models for the given parent product.
        /// </summary>
        public List<ComboFetchModel> GetDynamicCombo(Guid parentProductId)
        {
            return _repository.GetComboItems(parentProductId);
        }

        /// <summary>
        /// Passes straight through to the repository by product id.
        /// </summary>
        public ProductStock SearchProductBarcode(Guid productId)
        {
            return _repository.SearchProductBarcode(productId);
        }

        /// <summary>
        /// Same filter and includes as SearchProductsByCategory, but by MakerId.
        /// </summary>
        public IEnumerable<Product> SearchProductsByMaker(Guid makerId)
        {
            return _repository.Search().Where(e => e.Deleted == false && e.Active && e.MakerId == makerId)
                .Include(e => e.Category)
                .Include(e => e.Vat)
                .OrderBy(e => e.Name);
        }

        /// <summary>
        /// Passes straight through to the repository and returns its result.
        /// </summary>
        public bool UpdateTablesWithProduct(Guid productId)
        {
            return _repository.UpdateTablesWithProduct(productId);
        }

        /// <summary>
        /// Returns the first active, non-deleted product whose CourseSpliter is true, or null if
        /// none exists. The query has no ordering, so when several match, it does not decide which
        /// one comes back.
        /// </summary>
        public Product GetCourseSpliterProduct()
        {
           return _repository.Search().Where(e => e.Deleted == false && e.Active && e.CourseSpliter.Value).FirstOrDefault();
        }
    }
}
