/*
 * Manages product categories for the point of sale: listing, fetching, creating, updating and
 * deleting them through the category repository, with the product, menu item and product item
 * repositories drawn in where a category change must reach its products. Update loads the stored
 * category through Details, copies each changed field onto it, reconciles the printer, display,
 * voucher and happy-hour links, copies each voucher and happy hour onto every product of the
 * category, and then saves the stored entity once. Delete tries a hard delete first; if that
 * throws, it soft-deletes the category through Update and clears out the category's active
 * products. Activate and Deactivate are passed straight to the repository.
 */
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Services.Contracts;

namespace Dralaza.Pos.Services
{
    public class ProductCategoryService : IProductCategoryService
    {
        private readonly IProductCategoryRepository _repository;
        private readonly IProductRepository _productRepository;
        private readonly IMenuItemRepository _menuItemRepository;
        private readonly IProductItemRepository _productItemRepository;
        /// <summary>
        /// Only its DeviceId is read, and Update passes it with the incoming display list to
        /// RemoveDisplays.
        /// </summary>
        private readonly PosConfig _posConfig;

        public ProductCategoryService(IProductCategoryRepository repository, IProductRepository productRepository,
            IMenuItemRepository menuItemRepository, IProductItemRepository productItemRepository, 
            PosConfig posConfig)
        {
            _repository = repository;
            _productRepository = productRepository;
            _menuItemRepository = menuItemRepository;
            _productItemRepository = productItemRepository;
            _posConfig = posConfig;
        }

        /// <summary>
        /// Returns a deferred query that skips soft-deleted categories and eager-loads each printer
        /// and display link with its target, sorted by MenuOrder; it runs when enumerated.
        /// </summary>
        public IEnumerable<ProductCategory> Search()
        {
            return _repository.Search().Where(e => !e.Deleted)
                .Include(g => g.ProductCategoryPrinters)
                    .ThenInclude(g => g.Printer)
                .Include(g => g.ProductCategoryDisplays)
                    .ThenInclude(g => g.Display)
                .OrderBy(e => e.MenuOrder);
        }

        /// <summary>
        /// Unlike Search, this does not filter out deleted rows. It loads the display links without
        /// their Display, plus the happy hours and vouchers that Update reconciles against.
        /// </summary>
        public ProductCategory Details(Guid id)
        {
            return _repository.Details(id, k => k
                    .Include(g => g.ProductCategoryPrinters)
                        .ThenInclude(g => g.Printer)
                    .Include(g => g.ProductCategoryDisplays)
                    .Include(v => v.ProductHappyHour)
                    .Include(v => v.CategoryVouchers)
                );
        }
 
        public ProductCategory Create(ProductCategory category)
        {
            // Any Id the caller supplied is overwritten, so every create yields a new key.
            category.Id = Guid.NewGuid();
            category.IsValid(true);
            // A missing MenuOrder becomes 0, so the category sorts with the first ones in Search.
            if (!category.MenuOrder.HasValue)
                category.MenuOrder = 0;
            return _repository.Create(category);
        }

        public ProductCategory Update(Guid id, ProductCategory category)
        {
            #region Compare

            // The stored entity is the one that gets edited and saved; the incoming category only
            // supplies values and link lists.
            var result = Details(id);
            
            // Null link lists on either side become empty lists, so the Count, Except and Select
            // calls below never hit null.
            if (result.ProductCategoryPrinters == null)
                result.ProductCategoryPrinters = new List<ProductCategoryPrinter>();
            if (category.ProductCategoryPrinters == null)
                category.ProductCategoryPrinters = new List<ProductCategoryPrinter>();
            
            if (result.ProductCategoryDisplays == null)
                result.ProductCategoryDisplays = new List<ProductCategoryDisplay>();
            if (category.ProductCategoryDisplays == null)
                category.ProductCategoryDisplays = new List<ProductCategoryDisplay>();

            // Set by each block that changes the stored entity; the repository Update runs only
            // when it is true.
            var modified = false;

            if (result.Name != category.Name)
            {
                result.Name = category.Name;
                modified = true;
            }

            if (result.Color != category.Color)
            {
                result.Color = category.Color;
                modified = true;
            }

            if (result.Order != category.Order)
            {
                result.Order = category.Order;
                modified = true;
            }
            
            if (result.MenuOrder != category.MenuOrder)
            {
                result.MenuOrder = category.MenuOrder;
                modified = true;
            }

            if (result.ParentId != category.ParentId)
            {
                result.ParentId = category.ParentId;
                modified = true;
            }

            // Printers count as changed when the counts differ or a stored PrinterId is missing
            // from the incoming ones. For example, stored {A,B} and incoming {B,C} both have two
            // entries, but Except yields {A}, so they differ. Stored {A,B} and incoming {B,A}
            // count as unchanged.
            if (result.ProductCategoryPrinters.Count() !=
                category.ProductCategoryPrinters.Count() ||
                result.ProductCategoryPrinters.Select(k => k.PrinterId)
                .Except(category.ProductCategoryPrinters.Select(k => k.PrinterId)).Any())
            {
                // Removes stored link rows whose link Id is absent from the incoming links, then
                // adopts the incoming list as it stands.
                this._repository.RemovePrinters(result.ProductCategoryPrinters.Select(g => g.Id).ToList()
                    .Where(g => !category.ProductCategoryPrinters.Select(cp => cp.Id).Contains(g))
                    .ToList());
                result.ProductCategoryPrinters = category.ProductCategoryPrinters;
                modified = true;
            }
            
            // Runs on every update, whether or not anything else changed, and does not set
            // modified.
            this._repository.RemoveDisplays(id, this._posConfig.DeviceId, category.ProductCategoryDisplays.ToList());
            

            if (result.Active != category.Active)
            {
                result.Active = category.Active;
                modified = true;
            }

            // One-way: an incoming true marks the category deleted, while an incoming false leaves
            // the stored flag as it is.
            if (category.Deleted)
            {
                result.Deleted = category.Deleted;
                modified = true;
            }

            if (result.CategoryType != category.CategoryType)
            {
                result.CategoryType = category.CategoryType;
                modified = true;
            }

            if (result.HasVouchers != category.HasVouchers)
            {
                result.HasVouchers = category.HasVouchers;
                modified = true;
            }
            
            // When the stored vouchers were loaded, stale links are removed, the incoming list is
            // adopted, and each incoming voucher is copied to each product whose CategoryId
            // matches, deleted or not. For example, 2 vouchers and 3 products give 6 SaveVouchers
            // calls, each with a new Id.
            if (result.CategoryVouchers != null)
            {
                if (category.CategoryVouchers == null)
                {
                    category.CategoryVouchers = new List<ProductsVouchers>();
                }
                this._repository.RemoveVouchers( result.CategoryVouchers.Select(g=>g.Id).ToList()
                    .Where(g=>!category.CategoryVouchers.Select(cp => cp.Id).Contains(g))
                    .ToList(), result);
                
                result.CategoryVouchers = category.CategoryVouchers;
                var products = this._productRepository.Search().Where(p => p.CategoryId == id).ToList();
                foreach (var voucher in category.CategoryVouchers)
                {
                    foreach (var product in products)
                    {
                            var prodVoucher = new ProductsVouchers()
                            {
                                Id = Guid.NewGuid(),
                                ProductId = product.Id,
                                VoucherId =  voucher.VoucherId,
                                FromDate = voucher.FromDate,
                                ToDate = voucher.ToDate,
                                Default = voucher.Default,
                                Repeats = voucher.Repeats
                            };
                            this._productRepository.SaveVouchers(prodVoucher, product);
                    }
                   
                }
                modified = true;
            }
            else
            {
                // Here the stored list is null, so an empty list is used and the removal gets no
                // ids. Nothing is copied to the products in this branch.
                if (result.CategoryVouchers == null)
                {
                    result.CategoryVouchers = new List<ProductsVouchers>();
                }
                if (category.CategoryVouchers == null)
                {
                    category.CategoryVouchers = new List<ProductsVouchers>();
                }
                this._repository.RemoveVouchers( result.CategoryVouchers.Select(g=>g.Id).ToList()
                    .Where(g=>!category.CategoryVouchers.Select(cp => cp.Id).Contains(g))
                    .ToList(), result);
                result.CategoryVouchers = category.CategoryVouchers;
                modified = true;
            }
            
            // Same pattern as the vouchers: stale happy hours are removed, and every incoming
            // happy hour is copied to every product of the category with a new Id.
            if (result.ProductHappyHour != null)
            {
                if (category.ProductHappyHour == null)
                {
                    category.ProductHappyHour = new List<ProductHappyHour>();
                }
                this._repository.RemoveHappyHour( result.ProductHappyHour.Select(g=>g.Id).ToList()
                    .Where(g=>!category.ProductHappyHour.Select(cp => cp.Id).Contains(g))
                    .ToList(), result);
                
                result.ProductHappyHour = category.ProductHappyHour;
                
                
                var products = this._productRepository.Search().Where(p => p.CategoryId == id).ToList();
                foreach (var happyHour in category.ProductHappyHour)
                {
                    foreach (var product in products)
                    {
                            var prodVoucher = new ProductHappyHour()
                            {
                                Id = Guid.NewGuid(),
                                ProductId = product.Id,
                                Price = happyHour.Price,
                                FromDate = happyHour.FromDate,
                                ToDate = happyHour.ToDate,
                                Days = happyHour.Days,
                            };
                            this._productRepository.SaveHappyHour(prodVoucher, product);
                    }
                   
                }
                modified = true;
            }
            else
            {
                if (result.ProductHappyHour == null)
                {
                    result.ProductHappyHour = new List<ProductHappyHour>();
                }
                if (category.ProductHappyHour == null)
                {
                    category.ProductHappyHour = new List<ProductHappyHour>();
                }
                this._repository.RemoveHappyHour( result.ProductHappyHour.Select(g=>g.Id).ToList()
                    .Where(g=>!category.ProductHappyHour.Select(cp => cp.Id).Contains(g))
                    .ToList(), result);
                // An empty incoming list is stored as null rather than as an empty collection.
                result.ProductHappyHour = category.ProductHappyHour.Count() > 0 ? category.ProductHappyHour : null;
                modified = true;
            }
            
            


            #endregion

            // Both branches of the voucher block set modified, so this save runs on every call
            // that gets this far.
            if (modified)
            {
                // The edited stored entity is checked before the repository writes it.
                result.IsValid(true);
                this._repository.Update(result);
            }

            return result;


        }

        public void Delete(Guid id)
        {
            try
            {
                //Attempt to delete he category, this should work if the products do not have any database linkages such as menu items,
                this._repository.Delete(id);
            }
            catch (Exception)
            {
                //Soft delete category
                var category = this.Details(id);
                // Update receives a null voucher list and turns it into an empty one. Every stored
                // voucher link is then removed, and nothing is copied to the products.
                category.CategoryVouchers = null;
                category.Deleted = true;
                // Update loads the category again and applies Deleted = true to that loaded copy.
                // The happy hours kept here are copied onto the products once more.
                this.Update(id, category);
                //Get all products, which are not deleted but related to the category
                var products = this._productRepository.Search().Where(e => e.Deleted == false && e.Active && e.CategoryId == id).ToList();
                // Only products that are active and not deleted are processed; inactive ones keep
                // their menu items and product items. For each product, its menu items are deleted
                // first, then its product items, and then the product is soft-deleted.
                foreach (var item in products)
                {
                    //Get all menu items for the product
                    var menuItems = this._menuItemRepository.Search().Where(e => e.ProductId == item.Id).ToList();
                    foreach (var val in menuItems)
                    {
                        //Delete the menu items
                        this._menuItemRepository.Delete(val.Id);
                    }

                    _productItemRepository.DeleteProductItems(item.Id);
                    //Also soft delete the products
                    item.Deleted = true;
                    this._productRepository.Update(item);
                }
            }
        }

        /// <summary>
        /// Returns whatever the repository gives for this id; no other check is made here.
        /// </summary>
        public ProductCategory Activate(Guid id)
        {
            return this._repository.Activate(id);
        }
        
        /// <summary>
        /// Mirrors Activate and is passed straight to the repository.
        /// </summary>
        public ProductCategory Deactivate(Guid id)
        {
            return this._repository.Deactivate(id);
        }
    }
}
