/*
 * Declares product management: search with an optional string filter, create, read, update,
 * activate, deactivate, and a delete that returns a string; listings by category, maker, happy
 * hour and ingredients; combo and barcode lookups; a course splitter product; a sync step; and
 * updating tables with a product, reported as a bool.
 */
using Dralaza.Pos.Entities;
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Services.Contracts
{
    public interface IProductService
    {
        IEnumerable<Product> Search(string filter = null);
        Product Details(Guid id);
        Product Create(Product product);
        Product Update(Guid id, Product product);
        string Delete(Guid id);
        Product Activate(Guid id);
        Product Deactivate(Guid id);
        IEnumerable<Product> SearchProductsByCategory(Guid categoryId);
        List<ComboFetchModel> GetDynamicCombo(Guid parentProductId);
        ProductStock SearchProductBarcode(Guid productId);
        List<ProductsBarcode> GetProductsBarcode();
        IEnumerable<Product> SearchWithHappyHour();
        IEnumerable<Product> SearchIngredients();
        IEnumerable<Product> SearchProductsByMaker(Guid makerId);
        Product GetCourseSpliterProduct();
        void Sync();
        bool UpdateTablesWithProduct(Guid productId);
    }
}
