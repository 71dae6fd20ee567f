/*
 * Builds a per-employee sales summary over a date range: each employee's sales total, their rank
 * by sales, their best-selling product by quantity and how many open orders they have. Employees
 * are loaded first and may be narrowed to one. Three queries then run against orders and order
 * items for each employee, and the finished rows are sorted by total.
 */
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Entities.Reports;
using Dralaza.Pos.Services.Contracts.Reports;

namespace Dralaza.Pos.Services.Reports
{
    public class EmployeeReportService : IEmployeeReportService
    {
        private readonly IEmployeeRepository _employeeRepository;
        private readonly ISalesOrderRepository _salesOrderRepository;
        private readonly ISalesOrderItemRepository _salesOrderItemRepository;

        public EmployeeReportService(IEmployeeRepository employeeRepository, ISalesOrderRepository salesOrderRepository, ISalesOrderItemRepository salesOrderItemRepository) {
            _employeeRepository = employeeRepository;
            _salesOrderRepository = salesOrderRepository;
            _salesOrderItemRepository = salesOrderItemRepository;
        }

        public EmployeeReport Generate(DateTime fromDate, DateTime toDate, Guid employeeId)
        {
            var report = new EmployeeReport();
            report.Items = new List<EmployeeReportItem>();

            var employees = _employeeRepository.Search(null).ToList();
            // Guid.Empty means no filter, so every employee gets a row.
            if (employeeId != Guid.Empty)
            {
                employees = employees.Where(e => e.Id == employeeId).ToList();
            }
            foreach (var employee in employees) {
                // Orders in the inclusive range are pulled into memory, grouped by employee and
                // sorted by summed Total, highest first. This query is repeated for every
                // employee.
                var sales = _salesOrderRepository.Search(null).Include(e => e.SalesOrderItems).Where(e => e.Date >= fromDate && e.Date <= toDate).AsEnumerable().GroupBy(e => e.EmployeeId).Select(sale => new
                {
                    Quantity = sale.Sum(e => e.Total),
                    EmployeeId = sale.First().EmployeeId,
                    Total = sale.Sum(e => e.Total)
                }).ToList().OrderByDescending(sale => sale.Total).ToList();

                int ranking = 0;
                double employeeSales = 0;
                // Rank is the 1-based position of this employee in the sorted groups. Example:
                // with totals A 500 and B 300, B gets rank 2 and 300. An employee with no orders
                // walks past every group and gets count plus one, here 3, with sales 0. If nobody
                // sold anything, rank stays 0.
                if (sales.Any()) {
                    ranking = 1;
                    foreach (var sale in sales)
                    {
                        if (sale.EmployeeId == employee.Id)
                        {
                            employeeSales = sale.Total;
                            break;
                        }
                        ranking++;
                    }
                }

                string topProduct = "";
                double topProductQuantity = 0;
                // Only this employee's items in range whose Document status is neither Void nor
                // Open are counted. Quantities are summed per product, and the largest sum names
                // the top product.
                var products = _salesOrderItemRepository.Search(null).Include(e => e.Product).Include(e => e.SalesOrder).Where(e => e.SalesOrder.Date >= fromDate && e.SalesOrder.Date <= toDate && e.SalesOrder.EmployeeId == employee.Id && e.Document.Status != DocumentStatus.Void && e.Document.Status != DocumentStatus.Open).GroupBy(e => e.ProductId).Select(stock => new
                {
                    Product = stock.First().Product,
                    Quantity = stock.Sum(e => e.Quantity),
                }).OrderByDescending(d => d.Quantity);

                if (products.Any()) {
                    topProduct = products.FirstOrDefault().Product.Name;
                    topProductQuantity = products.FirstOrDefault().Quantity;
                }

                int openOrders = 0;
                  // Open orders are counted over all dates, not just the report range.
                  openOrders = _salesOrderRepository.Search(null).Where(e => e.EmployeeId == employee.Id).Count(o => o.Status == DocumentStatus.Open);
                  report.Items.Add(new EmployeeReportItem()
                  {
                      Employee = employee,
                      RankingBySales = ranking,
                      TopProduct = topProduct,
                      OpenOrdersNumber = openOrders,
                      Quantity = topProductQuantity,
                      Total = employeeSales
                  });
            }

            // Rows are ordered by sales total, with ties broken by top-product quantity, both
            // descending.
            report.Items = report.Items.OrderByDescending(g => g.Total).ThenByDescending(g => g.Quantity).ToList();

               return report;
        }
    }
}
