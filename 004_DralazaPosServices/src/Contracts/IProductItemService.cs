/*
 * Declares create, read, update and delete for product items, with search limited to the items of
 * one parent product id.
 */
using Dralaza.Pos.Entities;
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Services.Contracts
{
    public interface IProductItemService
    {
        IEnumerable<ProductItem> Search(Guid parentProductId);
        ProductItem Details(Guid id);
        ProductItem Create(ProductItem productItem);
        ProductItem Update(Guid id, ProductItem productItem);
        void Delete(Guid id);
    }
}
