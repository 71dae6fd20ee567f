/*
 * Serves the clock time report for a date range. It takes the two dates from the route, calls the
 * report service, and maps the service result into the response model with AutoMapper.
 */
using System;
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Dralaza.Pos.Services.Contracts.Reports;
using Dralaza.Pos.Web.Models.Reports;

namespace Dralaza.Pos.Web.Controllers
{
    [Route("api/reports/clock/time")]
    [Authorize]
    public class ClockTimeReportsController : Controller
    {
        private readonly IClockTimeReportService _service;
        private readonly IMapper _mapper;

        public ClockTimeReportsController(IMapper mapper, IClockTimeReportService service)
        {
            _mapper = mapper;
            _service = service;
        }

        /// <summary>
        /// toDate has no [FromRoute] attribute but is still bound by name from the matching
        /// {toDate} route segment.
        /// </summary>
        [HttpGet("{fromDate}/{toDate}")]
        public ClockTimeReportModel Generate([FromRoute] DateTime fromDate, DateTime toDate)
        {
            return _mapper.Map<ClockTimeReportModel>(_service.Generate(fromDate, toDate));
        }
    }
}
