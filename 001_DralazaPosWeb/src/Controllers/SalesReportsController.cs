/*
 * Exposes two authorized GET endpoints under api/reports/sales. Each passes a date range to
 * ISalesReportService and maps the result to SalesReportModel with AutoMapper. The longer route
 * also narrows the report by table and delivery type.
 */
using System;
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Services.Contracts.Reports;
using Dralaza.Pos.Web.Models.Reports;

namespace Dralaza.Pos.Web.Controllers
{
    [Route("api/reports/sales")]
    [Authorize]
    public class SalesReportsController : Controller
    {
        private readonly ISalesReportService _service;
        private readonly IMapper _mapper;

        public SalesReportsController(IMapper mapper,
            ISalesReportService service)
        {
            _mapper = mapper;
            _service = service;
        }

        /// <summary>
        /// deliveryType is nullable in C# but is still a required route segment.
        /// </summary>
        [HttpGet("{fromDate}/{toDate}/{tableId}/{deliveryType}")]
        public SalesReportModel Generate([FromRoute] DateTime fromDate, DateTime toDate, Guid tableId, DeliveryType? deliveryType)
        {
            return _mapper.Map<SalesReportModel>(_service.Generate(fromDate, toDate, tableId, deliveryType));
        }
        /// <summary>
        /// Date-range-only form; it calls the two-argument service overload.
        /// </summary>
        [HttpGet("{fromDate}/{toDate}")]
        public SalesReportModel Generate([FromRoute] DateTime fromDate, DateTime toDate)
        {
            return _mapper.Map<SalesReportModel>(_service.Generate(fromDate, toDate));
        }
    }
}
