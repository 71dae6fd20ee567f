/*
 * Builds a stock change report that lists each stock change document dated within an inclusive
 * range, along with the product, category and quantity of each of its items. The documents are
 * loaded first, then each document's items are fetched in a separate query that brings the product
 * and its category along.
 */
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities.Reports;
using Dralaza.Pos.Services.Contracts.Reports;

namespace Dralaza.Pos.Services.Reports;

public class StockChangeReportService : IStockChangeReportService
{
    private readonly IStockChangeItemRepository _stockChangeItemRepository;
    private readonly IStockChangeRepository _stockChangeRepository;

    public StockChangeReportService(IStockChangeRepository stockChangeRepository, IStockChangeItemRepository stockChangeItemRepository)
    {
        _stockChangeRepository = stockChangeRepository;
        _stockChangeItemRepository = stockChangeItemRepository;
    }

    public StockChangeReport Generate(DateTime fromDate, DateTime toDate)
    {
        var report = new StockChangeReport();
        report.Items = new List<StockChangeReportItem>();

        // Documents with a null Date fail the range comparison and are left out, which is why
        // Date.Value can be read below.
        var stocks = _stockChangeRepository.Search().Where(d => d.Date >= fromDate && d.Date <= toDate);

        foreach (var stockChange in stocks.ToList())
        {
            var item = new StockChangeReportItem
            {
                Date = stockChange.Date.Value,
                Number = stockChange.Number,
                Code = stockChange.Code,
                Description = stockChange.Description,
                Products = new List<StockChangeReportItemProduct>()
            };
            // ThenInclude loads each product's category so its id and name are available without
            // further loading; items are matched to their document by DocumentId.
            var products = _stockChangeItemRepository.Search().Include(e => e.Product).ThenInclude(c => c.Category).Where(c => c.DocumentId == stockChange.Id);
            foreach (var product in products)
            {
                item.Products.Add(new StockChangeReportItemProduct
                {
                    Id = product.Product.Id,
                    ProductName = product.Product.Name,
                    CategoryId = product.Product.Category.Id,
                    CategoryName = product.Product.Category.Name,
                    Quantity = product.Quantity,
                });
            }
            report.Items.Add(item);
        }
        return report;
    }
}
