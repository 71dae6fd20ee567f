using System;
using System.Collections.Generic;
using Dralaza.Pos.Entities;

#nullable enable

namespace Dralaza.Pos.Services.Contracts
{
    /// <summary>
    /// Stock queries, plus CRUD for IpTable records on this same interface.
    /// </summary>
    public interface IStockService
    {
        IEnumerable<Stock> Search();

        /// <summary>
        /// Returns the stock quantity of the product as a double, so fractional amounts are
        /// allowed.
        /// </summary>
        double ProductStock(Guid productId);

        /// <summary>
        /// The stock of each of the given products, as (ProductId, Stock) pairs.
        /// </summary>
        object ProductsStock(List<Guid> productIds);

        IEnumerable<IpTable> SearchIpTables();

        IpTable Details(Guid id);

        IpTable Create(IpTable ipTable);

        IpTable Update(Guid id, IpTable ipTable);

        void Delete(Guid id);
    }
}
