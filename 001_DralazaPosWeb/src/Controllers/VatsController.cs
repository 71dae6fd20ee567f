/*
 * Serves VAT records under api/vats by passing each action to IVatService. AutoMapper converts
 * between Vat entities and VatModel, and every action carries a vats.read, vats.write or
 * vats.delete policy.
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
    [Route("api/vats")]
    [Authorize]
    public class VatsController : Controller
    {
        private readonly IMapper _mapper;
        private readonly IVatService _service;

        public VatsController(IMapper mapper, IVatService service)
        {
            _mapper = mapper;
            _service = service;
        }

        [HttpGet]
        [Authorize(Policy = "vats.read")]
        public IEnumerable<VatModel> Search()
        {
            return _mapper.Map<IEnumerable<VatModel>>(_service.Search());
        }

        [HttpGet("{id}")]
        [Authorize(Policy = "vats.read")]
        public VatModel Details([FromRoute] Guid id)
        {
            return _mapper.Map<VatModel>(_service.Details(id));
        }

        [HttpPost]
        [Authorize(Policy = "vats.write")]
        public VatModel Create([FromBody] VatModel model)
        {
            // The value returned by model.IsValid(false), not model itself, is what gets mapped to
            // a Vat, so validation runs before the service is called.
            return _mapper.Map<VatModel>(_service.Create(_mapper.Map<Vat>(model.IsValid(false))));
        }

        [HttpPut("{id}")]
        [Authorize(Policy = "vats.write")]
        public VatModel Update([FromRoute] Guid id, [FromBody] VatModel model)
        {
            return _mapper.Map<VatModel>(_service.Update(id, _mapper.Map<Vat>(model.IsValid(false))));
        }
    
        [HttpDelete("{id}")]
        [Authorize(Policy = "vats.delete")]
        public void Delete([FromRoute] Guid id)
        {
            _service.Delete(id);
        }

        /// <summary>
        /// Reads only the VAT id from the route, reads no body, and returns the service's bool
        /// unchanged.
        /// </summary>
        [HttpPut("updateProducts/{id}")]
        [Authorize(Policy = "vats.write")]
        public Boolean UpdateProductWithVat([FromRoute] Guid id)
        {
            return _service.UpdateProductWithVat(id);
        }
    }
}
