/*
 * Declares two Generate overloads: one takes a date range alone, the other adds a table Guid and a
 * nullable DeliveryType.
 */
using System;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Entities.Reports;

namespace Dralaza.Pos.Services.Contracts.Reports
{
    public interface ISalesReportService
    {
        SalesReport Generate(DateTime fromDate, DateTime toDate, Guid tableId, DeliveryType? deliveryType);

        SalesReport Generate(DateTime fromDate, DateTime toDate);
    }
}
