/*
 * Manages the line items of a stock change document, handing storage to the item repository and
 * looking up products through the product service when an item's product changes. Update reads the
 * stored item, copies across only the fields that differ, and writes back only when something
 * changed.
 */
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Services.Contracts;

namespace Dralaza.Pos.Services
{
    public class StockChangeItemService : IStockChangeItemService
    {
        private readonly IStockChangeItemRepository _repository;
        private readonly IProductService _productService;

        public StockChangeItemService(IStockChangeItemRepository repository, IProductService productService)
        {
            _repository = repository;
            _productService = productService;
        }

        public IEnumerable<StockChangeItem> Search(Guid stockChangeId)
        {
            // Items belong to the document whose id matches DocumentId. The product, its unit and
            // that unit's parent unit are loaded eagerly, and results are sorted by product name.
            return _repository.Search().Where(e => e.DocumentId == stockChangeId).Include(c => c.Product).ThenInclude(p => p.Unit).ThenInclude(r => r.ParentUnit).OrderBy(e => e.Product.Name);
        }

        public StockChangeItem Details(Guid id)
        {
            return _repository.Details(id);
        }

        public StockChangeItem Create(StockChangeItem stockChangeItem)
        {
            // A fresh id is always assigned, so any id supplied by the caller is discarded.
            stockChangeItem.Id = Guid.NewGuid();

            return _repository.Create(stockChangeItem);
        }

        public StockChangeItem Update(Guid id, StockChangeItem stockChangeItem)
        {
            StockChangeItem storedItem = Details(id);

            bool isModified = false;

            if (storedItem.ProductId != stockChangeItem.ProductId)
            {
                storedItem.ProductId = stockChangeItem.ProductId;
                // The navigation property is reloaded so the returned item carries the new product
                // rather than the previously stored one.
                storedItem.Product = _productService.Details(stockChangeItem.ProductId);
                isModified = true;
            }

            if (storedItem.Quantity != stockChangeItem.Quantity)
            {
                storedItem.Quantity = stockChangeItem.Quantity;
                isModified = true;
            }

            if (storedItem.LastQuantity != stockChangeItem.LastQuantity)
            {
                storedItem.LastQuantity = stockChangeItem.LastQuantity;
                isModified = true;
            }

            if (storedItem.EmployeeId != stockChangeItem.EmployeeId)
            {
                storedItem.EmployeeId = stockChangeItem.EmployeeId;
                isModified = true;
            }

            // Only ProductId, Quantity, LastQuantity and EmployeeId are compared; other incoming
            // values such as DocumentId are ignored, and nothing is written when all four match.
            if (isModified)
            {
                _repository.Update(storedItem);
            }

            return storedItem;
        }

        public void Delete(Guid id)
        {
            _repository.Delete(id);
        }
        public object CreateStockResetItem(List<StockChangeItem> stockResetItem)
        {
            return _repository.CreateStockResetItem(stockResetItem);
        }
    }
}
