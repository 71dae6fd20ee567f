/*
 * Declares create, read, update and delete for product add-ons, with search limited to the add-ons
 * of one parent product id.
 */
using Dralaza.Pos.Entities;
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Services.Contracts
{
    public interface IProductAddonService
    {
        IEnumerable<ProductAddon> Search(Guid parentProductId);
        ProductAddon Details(Guid id);
        ProductAddon Create(ProductAddon productAddon);
        ProductAddon Update(Guid id, ProductAddon productAddon);
        void Delete(Guid id);
    }
}
