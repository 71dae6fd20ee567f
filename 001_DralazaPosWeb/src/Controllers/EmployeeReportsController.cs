/*
 * Serves a report for one employee over a date range. The employee id and both dates come from the
 * route, go to the report service, and the result is mapped into the response model.
 */
using System;
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Dralaza.Pos.Services.Contracts.Reports;
using Dralaza.Pos.Web.Models.Reports;

namespace Dralaza.Pos.Web.Controllers
{
    [Route("api/reports/employee")]
    [Authorize]
    public class EmployeeReportsController : Controller
    {
        private readonly IEmployeeReportService _service;
        private readonly IMapper _mapper;

        public EmployeeReportsController(IMapper mapper, IEmployeeReportService service)
        {
            _mapper = mapper;
            _service = service;
        }

        /// <summary>
        /// The template order (id, fromDate, toDate) differs from the parameter order. This works
        /// because binding matches by name, so GET
        /// api/reports/employee/{guid}/2024-01-01/2024-01-31 sets id from the first segment even
        /// though id is the last parameter.
        /// </summary>
        [HttpGet("{id}/{fromDate}/{toDate}")]
        public EmployeeReportModel Generate([FromRoute] DateTime fromDate, DateTime toDate,Guid id)
        {
            return _mapper.Map<EmployeeReportModel>(_service.Generate(fromDate, toDate,id));
        }
    }
}
