/*
 * Serves create, read, update and delete endpoints for makers under api/makers, and the
 * class-level Authorize attribute means every action needs an authenticated user. Create and
 * Update call IsValid on the incoming entity before passing it to the service, while reads and
 * deletes forward the id unchanged.
 */
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Services.Contracts;
using Dralaza.Pos.Web.Models;
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Web.Controllers
{
    [Route("api/makers")]
    [Authorize]
    public class MakersController : Controller
    {
        private readonly IMapper _mapper;
        private readonly IMakerService _service;

        public MakersController(IMapper mapper, IMakerService service)
        {
            _mapper = mapper;
            _service = service;
        }
        [HttpGet]
        public IEnumerable<Entities.Maker> Search()
        {
            return _service.Search();
        }

        /// <summary>
        /// The id binds from the route even without FromRoute, because the parameter name matches
        /// the route token.
        /// </summary>
        [HttpGet("{id}")]
        public Entities.Maker Details(Guid id)
        {
             var entity = _service.Details(id);
             return entity;
        }

        [HttpPost]
        public Entities.Maker Create([FromBody]Entities.Maker model)
        {
             model.IsValid();
             return _service.Create(model);
        }

        /// <summary>
        /// The service receives the route id as the target, not any id carried in the body.
        /// </summary>
        [HttpPut("{id}")]
        public Entities.Maker Update(Guid id, [FromBody]Entities.Maker model)
        {
            model.IsValid();
            return  _service.Update(id, model);
        }

        [HttpDelete("{id}")]
        public void Delete(Guid id)
        {
            _service.Delete(id);
        }
    }
}
