/*
 * Declares cash sales report generation over a date range, employee and payment method.
 */
using System;
using Dralaza.Pos.Entities.Reports;

namespace Dralaza.Pos.Services.Contracts.Reports
{
    public interface ICashSalesReportService
    {
        CashSalesReport Generate(DateTime fromDate, DateTime toDate,Guid employeeId, int paymentMethod);
    }
}
