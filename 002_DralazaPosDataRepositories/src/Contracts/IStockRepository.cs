/*
 * Declares stock lookups. ProductStock returns a double for one product, and ProductsStock returns
 * object for a list of products.
 */
using Dralaza.Pos.Entities;
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
    public interface IStockRepository : IGenericRepository<Stock>
    {
        double ProductStock(Guid productId);
        object ProductsStock(List<Guid> productIds);
    }
}
