/*
 * Declares create, read, update and delete for product units, plus activation and deactivation by
 * id, each returning a unit.
 */
using Dralaza.Pos.Entities;
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Services.Contracts
{
    public interface IProductUnitService
    {
        IEnumerable<ProductUnit> Search();
        ProductUnit Details(Guid id);
        ProductUnit Create(ProductUnit productUnit);
        ProductUnit Update(Guid id, ProductUnit productUnit);
        void Delete(Guid id);
        ProductUnit Activate(Guid id);
        ProductUnit Deactivate(Guid id);
    }
}
