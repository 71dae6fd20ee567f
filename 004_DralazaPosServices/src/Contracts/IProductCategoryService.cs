/*
 * Declares create, read, update and delete for product categories, plus activation and
 * deactivation by id, each returning a category.
 */
using Dralaza.Pos.Entities;
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Services.Contracts
{
    public interface IProductCategoryService
    {
        IEnumerable<ProductCategory> Search();
        ProductCategory Details(Guid id);
        ProductCategory Create(ProductCategory category);
        ProductCategory Update(Guid id, ProductCategory vat);
        void Delete(Guid id);
        ProductCategory Activate(Guid id);
        ProductCategory Deactivate(Guid id);
    }
}
