/*
 * Provides CRUD for vendors under api/vendors by delegating to IVendorService and mapping Vendor
 * entities to and from VendorModel with AutoMapper. Each action requires a vendors.read,
 * vendors.write or vendors.delete policy in addition to the class-wide [Authorize].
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
using Dralaza.Pos.Web.Validation;

namespace Dralaza.Pos.Web.Controllers
{
    [Route("api/vendors")]
    [Authorize]
    public class VendorsController : Controller
    {
        private readonly IMapper _mapper;
        private readonly IVendorService _service;

        public VendorsController(IMapper mapper, IVendorService service)
        {
            _mapper = mapper;
            _service = service;
        }

        [HttpGet]
        [Authorize(Policy = "vendors.read")]
        public IEnumerable<VendorModel> Search()
        {
            // The service call takes no filter or paging arguments.
            return _mapper.Map<IEnumerable<VendorModel>>(_service.Search());
        }

        [HttpGet("{id}")]
        [Authorize(Policy = "vendors.read")]
        public VendorModel Details([FromRoute] Guid id)
        {
            return _mapper.Map<VendorModel>(_service.Details(id));
        }

        [HttpPost]
        [Authorize(Policy = "vendors.write")]
        public VendorModel Create([FromBody] VendorModel model)
        {
            // The result of the check is discarded, unlike VatsController, where the return value
            // of IsValid is what gets mapped. Here model itself is mapped after the call.
            model.IsValid(false);
            return _mapper.Map<VendorModel>(_service.Create(_mapper.Map<Vendor>(model)));
        }

        [HttpPut("{id}")]
        [Authorize(Policy = "vendors.write")]
        public VendorModel Update([FromRoute] Guid id, [FromBody] VendorModel model)
        {
            model.IsValid(false);
            return _mapper.Map<VendorModel>(_service.Update(id, _mapper.Map<Vendor>(model)));
        }
        
        [HttpDelete("{id}")]
        [Authorize(Policy = "vendors.delete")]
        public void Delete([FromRoute] Guid id)
        {
            _service.Delete(id);
        }
    }
}
