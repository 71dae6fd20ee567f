/*
 * Provides four authorized sales-breakdown endpoints under api/reports/salestype, all delegating
 * to ISalesTypeService. The type and payment-method results pass through AutoMapper into
 * SalesTypesReport. The product graph and hourly range are returned exactly as the service
 * produces them. The salesDayFilter flag is forwarded unchanged wherever it appears.
 */
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Entities.Reports;
using Dralaza.Pos.Services.Contracts.Reports;
using Dralaza.Pos.Web.Models.Reports;
using System;

namespace Dralaza.Pos.Web.Controllers
{
    [Route("api/reports/salestype")]
    [Authorize]
    public class SalesTypeReportController : Controller
    {
        private readonly ISalesTypeService _service;
        private readonly IMapper _mapper;

        public SalesTypeReportController(IMapper mapper,
            ISalesTypeService service)
        {
            _mapper = mapper;
            _service = service;
        }

        /// <summary>
        /// Sales graph by type for the range, mapped onto SalesTypesReport.
        /// </summary>
        [HttpGet("{fromDate}/{toDate}/{salesDayFilter}")]
        public SalesTypesReport Generate([FromRoute] DateTime fromDate, DateTime toDate, bool salesDayFilter)
        {
            return _mapper.Map<SalesTypesReport>(_service.SalesGraph(fromDate, toDate, salesDayFilter));
        }

        /// <summary>
        /// Same mapping applied to the payment-method breakdown.
        /// </summary>
        [HttpGet("payments/{fromDate}/{toDate}/{salesDayFilter}")]
        public SalesTypesReport GenerateSalesPaymentMethod([FromRoute] DateTime fromDate, DateTime toDate, bool salesDayFilter)
        {
            return _mapper.Map<SalesTypesReport>(_service.SalesPaymentMethod(fromDate, toDate, salesDayFilter));
        }

        /// <summary>
        /// Returned directly, with no mapping step.
        /// </summary>
        [HttpGet("products/{fromDate}/{toDate}/{salesDayFilter}")]
        public SalesProductValuesReport SalesProductGraph([FromRoute] DateTime fromDate, DateTime toDate, bool salesDayFilter)
        {
            return _service.SalesProductGraph(fromDate, toDate, salesDayFilter);
        }

        /// <summary>
        /// Returned as an untyped object; unlike the other actions, this one takes no
        /// salesDayFilter.
        /// </summary>
        [HttpGet("products/interval/{startDate}/{endDate}")]
        public object SalesProductHourlyRange([FromRoute] DateTime startDate, DateTime endDate)
        {
            return _service.SalesProductHourlyRange(startDate, endDate);
        }
    }
}
