/*
 * Declares the stock change operations: listing products with stock, creating, bulk-saving and
 * closing stock resets, checking summed quantities, and closing or deleting a stock change.
 */
using Dralaza.Pos.Entities;
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
    public interface IStockChangeRepository : IGenericRepository<StockChange>
    {
        List<ProductWithStockModel> GetProductsAndStock(Guid? documentId);
        bool saveStockResetBulk(StockResetDataModel stockReset);
        object CheckSumQuantity(Guid DocumentId, Guid ProductId, Guid? stockChangeItemId);
        /// <summary>
        /// onlyReset defaults to false. employeeId is nullable.
        /// </summary>
        List<ProductWithStockModel> GetProductsAndStockDetailsList(System.Guid stockChangeId, System.Guid? employeeId, bool onlyReset = false);
        object CreateStockReset(StockChange stockReset);
        /// <summary>
        /// Returns an int rather than a bool.
        /// </summary>
        int CheckOpenStockReset();
        bool stockResetClose(StockResetDataModel stockReset);
        StockChange Close(Guid id);
        bool DeleteStockChange(Guid DocumentId);
    }
}
