/*
 * Serves the cash sales report over an authenticated GET. Four route segments are bound to
 * parameters and handed to the report service, and AutoMapper turns the service result into the
 * response model.
 */
using System;
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Dralaza.Pos.Services.Contracts.Reports;
using Dralaza.Pos.Web.Models.Reports;

namespace Dralaza.Pos.Web.Controllers
{
    [Route("api/reports/cash/sales")]
    [Authorize]
    public class CashSalesReportsController : Controller
    {
        private readonly ICashSalesReportService _service;
        private readonly IMapper _mapper;

        public CashSalesReportsController(IMapper mapper, ICashSalesReportService service)
        {
            _mapper = mapper;
            _service = service;
        }

        /// <summary>
        /// Only fromDate carries [FromRoute]. toDate, employeeId and paymentMethod have no source
        /// attribute, so model binding looks them up by name, and the route segments with those
        /// names supply them.
        /// </summary>
        [HttpGet("{fromDate}/{toDate}/{employeeId}/{paymentMethod}")]
        public CashSalesReportModel Generate([FromRoute] DateTime fromDate, DateTime toDate ,Guid employeeId,int paymentMethod )
        {
            return _mapper.Map<CashSalesReportModel>(_service.Generate(fromDate, toDate, employeeId, paymentMethod));
        }
    }
}
