/*
 * Wraps the repository's product sales query for a date range, product and employee in a
 * ProductSalesReport.
 */
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities.Reports;
using Dralaza.Pos.Services.Contracts.Reports;

namespace Dralaza.Pos.Services.Reports
{
    public class ProductSalesReportService : IProductSalesReportService
    {
        private readonly ISalesOrderItemRepository _salesOrderItemRepository;

        public ProductSalesReportService(ISalesOrderItemRepository salesOrderItemRepository) {
            _salesOrderItemRepository = salesOrderItemRepository;
        }

        public ProductSalesReport Generate(DateTime fromDate, DateTime toDate, Guid productId, Guid employeeId)
        {
            var report = new ProductSalesReport();
            report.Items = new List<ProductSalesReportItem>();

            // The product and employee ids go to the repository unchanged, and this service does
            // no filtering of its own.
            report.Items = _salesOrderItemRepository.ProductSales(false, fromDate, toDate, productId, employeeId);

            return report;
        }
    }
}
