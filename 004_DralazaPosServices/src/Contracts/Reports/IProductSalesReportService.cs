/*
 * Declares product sales report generation filtered by date range, product Guid and employee Guid.
 */
using System;
using Dralaza.Pos.Entities.Reports;

namespace Dralaza.Pos.Services.Contracts.Reports
{
    public interface IProductSalesReportService
    {
        ProductSalesReport Generate(DateTime fromDate, DateTime toDate,Guid productId, Guid employeeId);
    }
}
