/*
 * Declares sales graph data calls over date ranges: three typed reports that take a salesDayFilter
 * flag, plus two calls returning untyped object.
 */
using System;
using Dralaza.Pos.Entities.Reports;

namespace Dralaza.Pos.Services.Contracts.Reports
{
    public interface ISalesTypeService
    {
       SalesTypesReport SalesGraph(DateTime StartDate, DateTime EndDate, bool salesDayFilter);

        SalesTypesReport SalesPaymentMethod(DateTime StartDate, DateTime EndDate, bool salesDayFilter);

        SalesProductValuesReport SalesProductGraph(DateTime StartDate, DateTime EndDate, bool salesDayFilter);

        object SalesProductHourlyRange(DateTime StartDate, DateTime EndDate);

        /// <summary>
        /// Sales takes a string data argument with page and pageSize.
        /// </summary>
        object Sales(string data, int page, int pageSize);
    }
}
