/*
 * Declares sales report queries for graphs by type and product over a date range, an hourly
 * product range, and a paged Sales query.
 */
using Dralaza.Pos.Entities.Reports;
using Dralaza.Pos.Entities;
using System;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
    public interface ISalesReportRepository : IGenericRepository<SalesReport>
    {
        SalesTypesReport SalesGraph(DateTime StartDate, DateTime EndDate, bool salesDayFilter);
        SalesTypesReport SalesTypeGraph(DateTime StartDate, DateTime EndDate, bool salesDayFilter);
        SalesProductValuesReport SalesProductGraph(DateTime StartDate, DateTime EndDate, bool salesDayFilter);
        object SalesProductHourlyRange(DateTime StartDate, DateTime EndDate);
        /// <summary>
        /// Takes its criteria as one string with an int page and page size.
        /// </summary>
        object Sales(string data, int page, int pageSize);
    }
}
