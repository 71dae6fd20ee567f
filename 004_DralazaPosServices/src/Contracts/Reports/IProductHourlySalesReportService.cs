/*
 * Declares hourly product report generation for one product, returning the same ProductSalesReport
 * type.
 */
using System;
using Dralaza.Pos.Entities.Reports;

namespace Dralaza.Pos.Services.Contracts.Reports
{
    public interface IProductHourlySalesReportService
    {
        ProductSalesReport Generate(DateTime fromDate, DateTime toDate, Guid productId);
    }
}
