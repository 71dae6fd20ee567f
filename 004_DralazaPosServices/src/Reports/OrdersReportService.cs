/*
 * Returns the sales orders in an inclusive date range, leaving out Void and Open ones, ordered by
 * order number.
 */
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Services.Contracts.Reports;

namespace Dralaza.Pos.Services.Reports
{
    public class OrdersReportService : IOrdersReportService
    {
        private readonly ISalesOrderRepository _orderRepository;

        public OrdersReportService(ISalesOrderRepository orderRepository) {
            _orderRepository = orderRepository;
        }

        public IEnumerable<SalesOrder> Generate(DateTime fromDate, DateTime toDate)
        {
            // Items with their products and VAT, plus the employee and table, are eager-loaded,
            // and the list is materialized so callers get fully populated orders.
            return _orderRepository.Search(null).Where(e => e.Date >= fromDate && e.Date <= toDate).Where(e => e.Status != DocumentStatus.Void && e.Status != DocumentStatus.Open).OrderBy(e => e.Number).Include(e => e.SalesOrderItems).ThenInclude(c => c.Product).ThenInclude(e => e.Vat).Include(e => e.Employee).Include(e => e.Table).ToList();
        }
    }
}
