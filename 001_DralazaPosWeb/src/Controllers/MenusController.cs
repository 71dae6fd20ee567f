/*
 * Exposes menus under api/menus and layers per-action policies on top of the class-level
 * authentication requirement: menus.read for lookups, menus.write for create and update, and
 * menus.delete for removal. Create and Update map the validated MenuModel to a Menu entity, call
 * the service, and map the saved entity back, so clients see only MenuModel fields.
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
    [Route("api/menus")]
    [Authorize]
    public class MenusController : Controller
    {
        private readonly IMenuService _service;
        private readonly IMapper _mapper;

        public MenusController(IMapper mapper, IMenuService service)
        {
            _mapper = mapper;
            _service = service;
        }
        [HttpGet]
        [Authorize(Policy = "menus.read")]
        public IEnumerable<MenuModel> Search()
        {
            return _mapper.Map<IEnumerable<MenuModel>>(_service.Search());
        }

        [HttpGet("fetch")]
        [AllowAnonymous]
        public List<MenuFetchModel> GetMenus()
        {
            return _service.GetMenus();
        }

        [HttpGet("{id}")]
        [Authorize(Policy = "menus.read")]
        public MenuModel Details(Guid id)
        {
            var entity = _service.Details(id);
            var model = _mapper.Map<MenuModel>(entity);
            return model;
        }

        [HttpPost]
        [Authorize(Policy = "menus.write")]
        public MenuModel Create([FromBody]MenuModel model)
        {
            return _mapper.Map<MenuModel>(_service.Create(_mapper.Map<Menu>(model.IsValid())));
        }

        [HttpPut("{id}")]
        [Authorize(Policy = "menus.write")]
        public MenuModel Update(Guid id, [FromBody]MenuModel model)
        {
            return _mapper.Map<MenuModel>(_service.Update(id, _mapper.Map<Menu>(model.IsValid())));

        }

        [HttpDelete("{id}")]
        [Authorize(Policy = "menus.delete")]
        public void Delete(Guid id)
        {
            _service.Delete(id);
        }


        /// <summary>
        /// Unlike the other reads, this action returns the Menu entity itself instead of mapping it
        /// to MenuModel.
        /// </summary>
        [HttpGet("product/{productId}")]
        [Authorize(Policy = "menus.read")]
        public Menu ProductMenu(Guid productId)
        {
             return _service.ProductMenu(productId);
        }
    }
}
