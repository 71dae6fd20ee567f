/*
 * Exposes vendor purchases under api/vendor/purchases and passes each call to
 * IVendorPurchaseService. The date-keyed list and totals queries return service models directly.
 * Details, create, update and close go through the static VendorPurchaseMapper. Each action
 * carries a vendorpurchases.read, vendorpurchases.write or vendorpurchases.delete policy.
 */
using System;
using System.Collections.Generic;
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Security;
using Dralaza.Pos.Services.Contracts;
using Dralaza.Pos.Web.Models;
using Dralaza.Pos.Web.Models.Mappers;

namespace Dralaza.Pos.Web.Controllers
{
    [Route("api/vendor/purchases")]
    [Authorize]
    public class VendorPurchasesController : Controller
    {
        private readonly IVendorPurchaseService _service;
        private readonly IMapper _mapper;

        public VendorPurchasesController(IMapper mapper, IVendorPurchaseService service)
        {
            _mapper = mapper;
            _service = service;
        }

        /// <summary>
        /// Both segments are required by the template. searchValue has no [FromRoute] attribute but
        /// still binds from the route value of the same name. This two-segment path does not clash
        /// with {id}, which is a single segment.
        /// </summary>
        [HttpGet("{paginationValue}/{searchValue}")]
        [Authorize(Policy = "vendorpurchases.read")]
        public List<VendorPurchaseListModel> Search([FromRoute]DateTime? paginationValue,string searchValue)
        {
            return _service.SearchList(paginationValue, searchValue);
        }

        /// <summary>
        /// Takes the same filter parameters as Search, so a client can request a list page and its
        /// totals with matching values.
        /// </summary>
        [HttpGet("totals/{paginationValue}/{searchValue}")]
        [Authorize(Policy = "vendorpurchases.read")]
        public VendorPurchaseListTotalsModel VendorPurchasesListTotals([FromRoute]DateTime? paginationValue, string searchValue)
        {
            return _service.VendorPurchasesListTotals(paginationValue, searchValue);
        }

        [HttpGet("{id}")]
        [Authorize(Policy = "vendorpurchases.read")]
        public VendorPurchaseModel Details([FromRoute] Guid id)
        {
            return VendorPurchaseMapper.Map(_service.Details(id),_mapper);
        }

        [HttpPost]
        [Authorize(Policy = "vendorpurchases.write")]
        public VendorPurchaseModel Create([FromBody] VendorPurchaseModel model)
        {
            // The validation result is ignored, and the model itself is mapped to an entity
            // afterwards.
            model.IsValid(false);
            return VendorPurchaseMapper.Map(_service.Create(VendorPurchaseMapper.Map(model)),_mapper);
        }

        [HttpPut("{id}")]
        [Authorize(Policy = "vendorpurchases.write")]
        public VendorPurchaseModel Update([FromRoute] Guid id, [FromBody] VendorPurchaseModel model)
        {
            model.IsValid(false);
            return VendorPurchaseMapper.Map(_service.Update(id, VendorPurchaseMapper.Map(model)),_mapper);
        }

        /// <summary>
        /// Closing needs only the id and reads no body. The closed purchase is returned mapped in
        /// the same way as Details.
        /// </summary>
        [HttpPut("{id}/close")]
        [Authorize(Policy = "vendorpurchases.write")]
        public VendorPurchaseModel Close([FromRoute] Guid id)
        {
            return VendorPurchaseMapper.Map(_service.Close(id), _mapper);
        }

        [HttpDelete("{id}")]
        [Authorize(Policy = "vendorpurchases.delete")]
        public void Delete([FromRoute] Guid id)
        {
            _service.Delete(id);
        }
    }
}
