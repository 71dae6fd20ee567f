/*
 * Declares orders report generation over a date range, returning SalesOrder entities rather than a
 * report type.
 */
using System;
using System.Collections.Generic;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Entities.Reports;

namespace Dralaza.Pos.Services.Contracts.Reports
{
    public interface IOrdersReportService
    {
        IEnumerable<SalesOrder> Generate(DateTime fromDate, DateTime toDate);
    }
}
