/*
 * Computes stock levels by summing the quantities of stock lines whose documents are dated on or
 * after the latest stock reset, for one product or for a list of products.
 */
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories;

public class StockRepository : GenericRepository<Stock>, IStockRepository
{
    public StockRepository(PosDbContext context) : base(context)
    {
    }

    public double ProductStock(Guid productId)
    {
        // If there are no reset rows, DefaultIfEmpty supplies DateTime.MinValue, so every document
        // counts.
        var lastDateStockReset = Context.StockReset.Select(g => g.Date).ToList().DefaultIfEmpty(DateTime.MinValue).Max();

        // The join to documents is what gives each stock line a date to filter on, and a product
        // with no matching lines sums to 0.
        var stock = Context.Documents.Join(Context.Stocks, k => k.Id, s => s.DocumentId, (k, s) => new { k, s })
            .Where(h => h.s.ProductId == productId && h.k.Date >= lastDateStockReset).Select(h => h.s.Quantity).ToList().DefaultIfEmpty(0).Sum();

        return stock;
    }

    public object ProductsStock(List<Guid> productIds)
    {
        var lastDateStockReset = Context.StockReset.Select(g => g.Date).ToList().DefaultIfEmpty(DateTime.MinValue).Max();

        var stocksResult = Context.Documents.Join(Context.Stocks, k => k.Id, s => s.DocumentId, (k, s) => new { k, s })
            .Where(h => productIds.Contains(h.s.ProductId) && h.k.Date >= lastDateStockReset)
            .GroupBy(h => h.s.ProductId, h => h.s);

        var stocks = stocksResult.Select(g => new
        {
            ProductId = g.Key,
            Quantity = g.Sum(x => x.Quantity)
        }).ToList();

        // The result follows the order of productIds and fills in 0 for ids with no lines. For
        // example, ids [A, B] with only A found gives A's sum and B: 0.
        var stockResult = productIds.Select(id => new
        {
            ProductId = id,
            Quantity = stocks.FirstOrDefault(s => s.ProductId == id)?.Quantity ?? 0
        }).ToList();

        return stockResult;
    }
}
