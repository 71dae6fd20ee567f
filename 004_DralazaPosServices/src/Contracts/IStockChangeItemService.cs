/*
 * Declares synchronous CRUD for stock change items, searched by their parent stock change Guid.
 */
using System;
using System.Collections.Generic;
using Dralaza.Pos.Entities;

#nullable enable

namespace Dralaza.Pos.Services.Contracts
{
    public interface IStockChangeItemService
    {
        IEnumerable<StockChangeItem> Search(Guid stockChangeId);
        StockChangeItem Details(Guid id);
        StockChangeItem Create(StockChangeItem stockChangeItem);
        StockChangeItem Update(Guid id, StockChangeItem stockChangeItem);
        void Delete(Guid id);

        /// <summary>
        /// Takes a whole list in one call and returns object, so callers must cast the result.
        /// </summary>
        object CreateStockResetItem(List<StockChangeItem> stockResetItem);
    }
}
