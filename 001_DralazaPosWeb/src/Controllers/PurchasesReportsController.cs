/*
 * Serves the purchases report for a date range and one vendor under the route
 * api/reports/old_purchases. It takes all three values from the route, calls the report service,
 * and maps the result into the response model.
 */
using System;
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Dralaza.Pos.Services.Contracts.Reports;
using Dralaza.Pos.Web.Models.Reports;

namespace Dralaza.Pos.Web.Controllers
{
    [Route("api/reports/old_purchases")]
    [Authorize]
    public class PurchasesReportsController : Controller
    {
        private readonly IPurchasesReportService _service;
        private readonly IMapper _mapper;

        public PurchasesReportsController(IMapper mapper, IPurchasesReportService service)
        {
            _mapper = mapper;
            _service = service;
        }

        /// <summary>
        /// vendorId is a required route segment with no shorter dates-only route, so every request
        /// must name a vendor.
        /// </summary>
        [HttpGet("{fromDate}/{toDate}/{vendorId}")]
        public PurchasesReportModel Generate([FromRoute] DateTime fromDate, DateTime toDate,Guid vendorId)
        {
            return _mapper.Map<PurchasesReportModel>(_service.Generate(fromDate, toDate, vendorId));
        }
    }
}
