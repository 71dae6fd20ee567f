/*
 * Serves the hourly product sales report in two forms, with and without a product id. Both actions
 * call the same three-argument service method and map its result to ProductSalesReportModel, so
 * both routes return the same response shape.
 */
using System;
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Dralaza.Pos.Services.Contracts.Reports;
using Dralaza.Pos.Web.Models.Reports;

namespace Dralaza.Pos.Web.Controllers
{
    [Route("api/reports/product/hourly/sales")]
    [Authorize]
    public class ProductHourlySalesReportsController : Controller
    {
        private readonly IProductHourlySalesReportService _service;
        private readonly IMapper _mapper;

        public ProductHourlySalesReportsController(IMapper mapper, IProductHourlySalesReportService service)
        {
            _mapper = mapper;
            _service = service;
        }

        /// <summary>
        /// The templates have three and two segments, so a request with a product id never matches
        /// the shorter route, and the two actions never compete for the same URL.
        /// </summary>
        [HttpGet("{fromDate}/{toDate}/{productId}")]
        public ProductSalesReportModel GenerateSpecificProduct([FromRoute] DateTime fromDate, DateTime toDate,Guid productId )
        {
            return _mapper.Map<ProductSalesReportModel>(_service.Generate(fromDate, toDate, productId));
        }
        
        [HttpGet("{fromDate}/{toDate}")]
        public ProductSalesReportModel Generate([FromRoute] DateTime fromDate, DateTime toDate)
        {
            // Passes Guid.Empty in the product id position where the other action passes the route
            // value; the service alone decides how that value is treated.
            return _mapper.Map<ProductSalesReportModel>(_service.Generate(fromDate, toDate, Guid.Empty));
        }
        
    }
}
