/*
 * Declares a bulk creation of stock reset items on top of the generic stock change item members.
 */
using Dralaza.Pos.Entities;
using System.Collections.Generic;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
    public interface IStockChangeItemRepository : IGenericRepository<StockChangeItem>
    {
        object CreateStockResetItem(List<StockChangeItem> stockResetItems);
    }
}
