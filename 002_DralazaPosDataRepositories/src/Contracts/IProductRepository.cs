/*
 * Product contract built on the activatable repository. It covers combo items of a parent product,
 * barcode lookups, saving and removing voucher and happy-hour links, updating tables that use a
 * product, and menu products. It also adds an export list and GetAllArticles, which returns the
 * broker's ProductSyncItem shape.
 */
using Dralaza.Pos.Data.MessageBroker.Models;
using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
    public interface IProductRepository : IActivatableGenericRepository<Product>
    {
        List<ComboFetchModel> GetComboItems(Guid parentProductId);
        ProductStock SearchProductBarcode(Guid productId);
        bool RemoveVouchers(List<Guid> ids);
        bool SaveVouchers(ProductsVouchers productVouchers, Product product);
        List<ProductsBarcode> GetProductsBarcode();
        bool RemoveHappyHour(List<Guid> ids);
        bool SaveHappyHour(ProductHappyHour productHappyHour, Product product);
        bool UpdateTablesWithProduct(Guid productId);
        IEnumerable<Product> GetMenuProducts();
        List<ProductExportModel> GetProductsListExport();
        public List<ProductSyncItem> GetAllArticles();
    }
}
