/*
 * Offers one authorized endpoint under api/reports/stock/old_changes. It passes a date range to
 * IStockChangeReportService and maps the result into StockChangeReportModel through AutoMapper.
 */
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Dralaza.Pos.Services.Contracts.Reports;
using Dralaza.Pos.Web.Models.Reports;
using System;

namespace Dralaza.Pos.Web.Controllers
{
    [Route("api/reports/stock/old_changes")]
    [Authorize]
    public class StockChangeReportsController : Controller
    {
        private readonly IStockChangeReportService _service;
        private readonly IMapper _mapper;

        public StockChangeReportsController(IMapper mapper,
            IStockChangeReportService service)
        {
            _mapper = mapper;
            _service = service;
        }

        [HttpGet("{fromDate}/{toDate}")]
        public StockChangeReportModel Generate([FromRoute] DateTime fromDate, DateTime toDate)
        {
            return _mapper.Map<StockChangeReportModel>(_service.Generate(fromDate, toDate));
        }
    }
}
