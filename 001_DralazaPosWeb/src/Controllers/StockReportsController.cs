/*
 * Offers one authorized endpoint under api/reports/old_stock. It asks IStockReportService for
 * stock up to a single end date and maps the result into StockReportModel through AutoMapper.
 */
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Dralaza.Pos.Services.Contracts.Reports;
using Dralaza.Pos.Web.Models.Reports;
using System;

namespace Dralaza.Pos.Web.Controllers
{
    [Route("api/reports/old_stock")]
    [Authorize]
    public class StockReportsController : Controller
    {
        private readonly IStockReportService _service;
        private readonly IMapper _mapper;

        public StockReportsController(IMapper mapper,
            IStockReportService service)
        {
            _mapper = mapper;
            _service = service;
        }

        [HttpGet("{toDate}")]
        public StockReportModel Generate([FromRoute] DateTime toDate)
        {
            return _mapper.Map<StockReportModel>(_service.Generate(toDate));
        }
    }
}
