/*
 * Declares purchases report generation for one vendor Guid over a date range.
 */
using System;
using Dralaza.Pos.Entities.Reports;

namespace Dralaza.Pos.Services.Contracts.Reports
{
    public interface IPurchasesReportService
    {
        PurchasesReport Generate(DateTime fromDate, DateTime toDate, Guid vendorId);
    }
}
