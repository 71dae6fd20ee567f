/*
 * Serves the product sales report, either narrowed by product and employee ids or by dates only.
 * Both actions call the same four-argument service method and map its result to
 * ProductSalesReportModel.
 */
using System;
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Dralaza.Pos.Services.Contracts.Reports;
using Dralaza.Pos.Web.Models.Reports;

namespace Dralaza.Pos.Web.Controllers
{
    [Route("api/reports/product/sales")]
    [Authorize]
    public class ProductSalesReportsController : Controller
    {
        private readonly IProductSalesReportService _service;
        private readonly IMapper _mapper;

        public ProductSalesReportsController(IMapper mapper, IProductSalesReportService service)
        {
            _mapper = mapper;
            _service = service;
        }

        /// <summary>
        /// Both ids are required in this template; there is no route that takes a product id
        /// without an employee id or the reverse.
        /// </summary>
        [HttpGet("{fromDate}/{toDate}/{productId}/{employeeId}")]
        public ProductSalesReportModel GenerateSpecificProduct([FromRoute] DateTime fromDate, DateTime toDate,Guid productId,Guid employeeId)
        {
            return _mapper.Map<ProductSalesReportModel>(_service.Generate(fromDate, toDate, productId, employeeId));
        }
        
        [HttpGet("{fromDate}/{toDate}")]
        public ProductSalesReportModel Generate([FromRoute] DateTime fromDate, DateTime toDate)
        {
            // Guid.Empty goes in both id positions, so the dates-only route reaches the service
            // through the same call as the four-segment route.
            return _mapper.Map<ProductSalesReportModel>(_service.Generate(fromDate, toDate, Guid.Empty,Guid.Empty));
        }
        
    }
}
