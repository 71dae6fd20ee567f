/*
 * Declares stock change report generation over a from and to date.
 */
using System;
using Dralaza.Pos.Entities.Reports;

namespace Dralaza.Pos.Services.Contracts.Reports
{
    public interface IStockChangeReportService
    {
        StockChangeReport Generate(DateTime fromDate, DateTime toDate);
    }
}
