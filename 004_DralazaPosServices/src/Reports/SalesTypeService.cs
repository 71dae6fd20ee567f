/*
 * Passes each request for sales charts, payment-method totals, product totals, hourly product
 * ranges and paged sales straight to the sales report repository and returns its result unchanged.
 */
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities.Reports;
using Dralaza.Pos.Services.Contracts.Reports;

namespace Dralaza.Pos.Services.Reports;

public class SalesTypeService : ISalesTypeService
{
    private readonly ISalesReportRepository _repository;

    public SalesTypeService(ISalesReportRepository repository)
    {
        _repository = repository;
    }

    public SalesTypesReport SalesGraph(DateTime StartDate, DateTime EndDate, bool salesDayFilter)
    {
        return _repository.SalesGraph(StartDate, EndDate, salesDayFilter);
    }

    public SalesTypesReport SalesPaymentMethod(DateTime StartDate, DateTime EndDate, bool salesDayFilter)
    {
        // The payment-method request is answered by the repository's SalesTypeGraph query.
        return _repository.SalesTypeGraph(StartDate, EndDate, salesDayFilter);
    }

    public SalesProductValuesReport SalesProductGraph(DateTime StartDate, DateTime EndDate, bool salesDayFilter)
    {
        return _repository.SalesProductGraph(StartDate, EndDate, salesDayFilter);
    }


    /// <summary>
    /// The result is returned as object, exactly as the repository gives it.
    /// </summary>
    public object SalesProductHourlyRange(DateTime StartDate, DateTime EndDate)
    {
        return _repository.SalesProductHourlyRange(StartDate, EndDate);
    }

    public object Sales(string data, int page, int pageSize)
    {
        return _repository.Sales(data, page, pageSize);
    }
}
