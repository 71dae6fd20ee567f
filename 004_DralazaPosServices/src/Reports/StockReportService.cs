using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities.Reports;
using Dralaza.Pos.Services.Contracts.Reports;

namespace Dralaza.Pos.Services.Reports;

/// <summary>
/// Builds a stock report as of a given day from stock rows joined to their product, category and
/// document.
/// </summary>
public class StockReportService : IStockReportService
{
    /// <summary>
    /// Supplies the queryable stock rows that each query in Generate starts from.
    /// </summary>
    private readonly IStockRepository _stockRepository;

    public StockReportService(IStockRepository stockRepository)
    {
        _stockRepository = stockRepository;
    }

    /// <summary>
    /// The time part of toDate is dropped, so every row whose document date falls on or before that
    /// calendar day counts; with no such rows the report has an empty item list.
    /// </summary>
    public StockReport Generate(DateTime toDate)
    {
        var stockReport = new StockReport { Items = new List<StockReportItem>() };

        // Rows are grouped per product and their quantities summed, so rows of +10 and -3 give an
        // on-hand quantity of 7; product and category come from the group's first row.
        var stocks = _stockRepository.Search()
            .Include(e => e.Product)
            .ThenInclude(c => c.Category)
            .Include(e => e.Document)
            .Where(d => d.Document.Date <= toDate.Date).GroupBy(row => row.ProductId)
            .Select(stock => new
            {
                Quantity = stock.Sum(e => e.Quantity),
                Product = stock.First().Product,
                Category = stock.First().Product.Category
            })
            .ToList();

        // Both lookups below only see stock rows up to toDate. Each product
        // costs two more queries.
        foreach (var stock in stocks)
        {
            // Find last stock movement
            var lastStockMovementDate = _stockRepository.Search()
                .Where(e => e.ProductId == stock.Product.Id && e.Document.Date <= toDate.Date)
                .Max(e => e.Document.Date);

            // Find stock movement quantity
            var lastStock =
                _stockRepository.Search()
                    .FirstOrDefault(e =>
                        e.Document.Date == lastStockMovementDate && e.ProductId == stock.Product.Id);

            // LastStockMovementQuantity comes from one row on the product's latest document date;
            // if several rows share that date, the query does not set which one is used.
            stockReport.Items.Add(new StockReportItem
            {
                Quantity = stock.Quantity,
                ProductId = stock.Product.Id,
                Product = stock.Product.Name,
                ProductCategoryId = stock.Product.Category.Id,
                ProductCategory = stock.Product.Category.Name,
                LastStockMovementDate = lastStockMovementDate,
                LastStockMovementQuantity = lastStock.Quantity
            });
        }

        return stockReport;
    }
}
