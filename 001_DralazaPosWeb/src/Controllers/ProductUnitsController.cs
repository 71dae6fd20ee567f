/*
 * Provides create, read, update, delete, activate and deactivate endpoints for product units. Each
 * action converts between ProductUnitModel and the ProductUnit entity with AutoMapper and hands
 * the work to the product unit service. Access rules come in two layers: the class-level
 * [Authorize] requires a signed-in user, and each action adds a named read, write or delete
 * policy.
 */
using System;
using System.Collections.Generic;
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Services.Contracts;
using Dralaza.Pos.Web.Models;

namespace Dralaza.Pos.Web.Controllers
{
    [Route("api/product/units")]
    [Authorize]
    public class ProductUnitsController : Controller
    {
        private readonly IProductUnitService _service;
        private readonly IMapper _mapper;

        public ProductUnitsController(IMapper mapper, IProductUnitService service)
        {
            _mapper = mapper;
            _service = service;
        }

        /// <summary>
        /// Action policies add to the class-level [Authorize], so a caller must be authenticated
        /// and also satisfy productunits.read.
        /// </summary>
        [HttpGet]
        [Authorize(Policy ="productunits.read")]
        public IEnumerable<ProductUnitModel> Search()
        {
            return _mapper.Map<IEnumerable<ProductUnitModel>>(_service.Search());
        }

        [HttpGet("{id}")]
        [Authorize(Policy = "productunits.read")]
        public ProductUnitModel Details([FromRoute] Guid id)
        {
            return _mapper.Map<ProductUnitModel>(_service.Details(id));
        }

        [HttpPost]
        [Authorize(Policy = "productunits.write")]
        public ProductUnitModel Create([FromBody] ProductUnitModel model)
        {
            // IsValid runs on the incoming model before it is mapped to an entity, so validation
            // happens before anything reaches the service.
            model.IsValid();
            return _mapper.Map<ProductUnitModel>(_service.Create(_mapper.Map<ProductUnit>(model)));
        }

        [HttpPut("{id}")]
        [Authorize(Policy = "productunits.write")]
        public ProductUnitModel Update([FromRoute] Guid id, [FromBody] ProductUnitModel model)
        {
            model.IsValid();
            // The id comes from the route and is passed to the service separately from the mapped
            // body.
            return _mapper.Map<ProductUnitModel>(_service.Update(id, _mapper.Map<ProductUnit>(model)));
        }

        /// <summary>
        /// This needs the productunits.delete policy, which is separate from write, so a caller
        /// allowed to edit or toggle units is not thereby allowed to delete them.
        /// </summary>
        [HttpDelete("{id}")]
        [Authorize(Policy = "productunits.delete")]
        public void Delete([FromRoute] Guid id)
        {
            // Returning void makes MVC send an empty response, so the client gets no copy of the
            // removed unit.
            _service.Delete(id);
        }

        /// <summary>
        /// Activate and deactivate need only the write policy and take no body; each returns the
        /// unit the service hands back, mapped to a model.
        /// </summary>
        [HttpPut("{id}/activate")]
        [Authorize(Policy="productunits.write")]
        public ProductUnitModel Activate([FromRoute] Guid id)
        {
            return _mapper.Map<ProductUnitModel>(_service.Activate(id));
        }
        
        [HttpPut("{id}/deactivate")]
        [Authorize(Policy="productunits.write")]
        public ProductUnitModel Deactivate([FromRoute] Guid id)
        {
            return _mapper.Map<ProductUnitModel>(_service.Deactivate(id));
        }
    }
}
