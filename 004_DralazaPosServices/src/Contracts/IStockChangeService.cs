/*
 * Declares the stock change document contract: CRUD and close for ordinary changes, a separate
 * group of stock reset calls, and product-with-stock listings.
 */
using System;
using System.Collections.Generic;
using Dralaza.Pos.Entities;

#nullable enable

namespace Dralaza.Pos.Services.Contracts
{
    public interface IStockChangeService
    {
        IEnumerable<StockChange> Search();
        StockChange Details(Guid id);
        StockChange Create(StockChange stockChange);
        StockChange Update(Guid id, StockChange stockChange);

        StockChange Close(Guid id);

        void Delete(Guid id);

        /// <summary>
        /// documentId is a nullable Guid, so the signature allows a call with no document.
        /// </summary>
        List<ProductWithStockModel> GetProductsAndStock(Guid? documentId);

        IEnumerable<StockChange> SearchStockReset();

        bool saveStockResetBulk(StockResetDataModel stockResetData);

        object CreateStockReset(StockChange stockChange);

        int CheckOpenStockReset();

        /// <summary>
        /// onlyReset defaults to false when omitted, and employeeId may be null.
        /// </summary>
        List<ProductWithStockModel> GetProductsAndStockDetailsList(Guid stockChangeId, Guid? employeeId, bool onlyReset = false);

        bool stockResetClose(StockResetDataModel stockReset);

        /// <summary>
        /// The stock change item Guid is nullable, and the result comes back as object.
        /// </summary>
        object CheckSumQuantity(Guid DocumentId, Guid ProductId, Guid? stockChangeItemId);
    }
}
