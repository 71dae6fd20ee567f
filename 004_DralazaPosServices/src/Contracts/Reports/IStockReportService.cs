/*
 * Declares stock report generation up to a single toDate.
 */
using System;
using Dralaza.Pos.Entities.Reports;

namespace Dralaza.Pos.Services.Contracts.Reports
{
    public interface IStockReportService
    {
        StockReport Generate(DateTime toDate);
    }
}
