/*
 * Returns the sales orders found for a date range as a list of models. Unlike the other report
 * controllers, it does not call the mapper directly: it passes the service result and the injected
 * mapper to SalesOrderMapper.
 */
using System;
using System.Collections.Generic;
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Dralaza.Pos.Services.Contracts.Reports;
using Dralaza.Pos.Web.Models;
using Dralaza.Pos.Web.Models.Mappers;

namespace Dralaza.Pos.Web.Controllers
{
    [Route("api/reports/orders")]
    [Authorize]
    public class OrdersReportsController : Controller
    {
        private readonly IOrdersReportService _service;
        private readonly IMapper _mapper;

        public OrdersReportsController(IMapper mapper, IOrdersReportService service)
        {
            _mapper = mapper;
            _service = service;
        }

        [HttpGet("{fromDate}/{toDate}")]
        public IEnumerable<SalesOrderModel> Generate([FromRoute] DateTime fromDate, DateTime toDate)
        {
            // SalesOrderMapper.Map receives the injected IMapper, so any conversion it performs
            // goes through the same AutoMapper configuration as the rest of the controller.
            return SalesOrderMapper.Map(_service.Generate(fromDate, toDate), _mapper);
        }
    }
}
