/*
 * Wraps the repository's hourly product sales query for a date range and product in a
 * ProductSalesReport.
 */
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities.Reports;
using Dralaza.Pos.Services.Contracts.Reports;

namespace Dralaza.Pos.Services.Reports
{
    public class ProductHourlySalesReportService : IProductHourlySalesReportService
    {
        private readonly ISalesOrderItemRepository _salesOrderItemRepository;

        public ProductHourlySalesReportService(ISalesOrderItemRepository salesOrderItemRepository) {
            _salesOrderItemRepository = salesOrderItemRepository;
        }

        public ProductSalesReport Generate(DateTime fromDate, DateTime toDate, Guid productId)
        {
            var report = new ProductSalesReport();
            report.Items = new List<ProductSalesReportItem>();

            // The empty list created just above is replaced by the repository result, and the
            // false argument is passed through as written.
            report.Items = _salesOrderItemRepository.ProductHourlySales(false, fromDate, toDate, productId);

            return report;
        }
    }
}
