/*
 * Manages the items of one menu through routes nested under api/menu/{menuId}/items, and every
 * action needs an authenticated user. Single-item reads and writes use AutoMapper to convert
 * between MenuItemModel and the MenuItem entity around the service call. The fetch, bulk-create
 * and product-menu endpoints pass service results or raw entities through without mapping. Search,
 * Fetch and CreateBulk scope their work by the menuId route value, while Details, Update and
 * Delete act on the item id alone.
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
    [Route("api/menu/{menuId}/items")]
    [Authorize]
    public class MenuItemsController : Controller
    {
        private readonly IMenuItemService _service;
        private readonly IMapper _mapper;

        public MenuItemsController(IMapper mapper, IMenuItemService service)
        {
            _mapper = mapper;
            _service = service;
        }
        [HttpGet]
        public IEnumerable<MenuItemModel> Search(Guid menuId)
        {
            return _mapper.Map <IEnumerable<MenuItemModel>>(_service.Search(menuId));
        }

        [HttpGet("fetch")]
        public List<MenuItemsFetchModel> Fetch(Guid menuId)
        {
            return _service.Fetch(menuId);
        }

        [HttpGet("{id}")]
        public MenuItemModel Details(Guid id)
        {
            var entity = _service.Details(id);
            var model = _mapper.Map<MenuItemModel>(entity);
            return model;
        }

        [HttpPost]
        public MenuItemModel Create([FromBody]MenuItemModel model)
        {
            // The value returned by IsValid is what gets mapped, so validation runs on the model
            // before any entity is built.
            var entity = _mapper.Map<MenuItem>(model.IsValid());
            return _mapper.Map<MenuItemModel>(_service.Create(entity));
        }

        [HttpPost("crate/product/menu")]
        public void CreateProductMenu([FromBody] MenuItem model)
        {
           _service.Create(model);
        }


        /// <summary>
        /// On top of the class-level login requirement, callers must also satisfy the
        /// salesorderitems.write policy.
        /// </summary>
        [HttpPost("createBulk")]
        [Authorize(Policy = "salesorderitems.write")]
        public IEnumerable<MenuItem> CreateBulk(Guid menuId, [FromBody] List<MenuItem> list)
        {
            return _service.CreateBulk(menuId, list);
        }

        [HttpPut("{id}")]
        public MenuItemModel Update(Guid id, [FromBody]MenuItemModel model)
        {
            return _mapper.Map<MenuItemModel>(_service.Update(id, _mapper.Map<MenuItem>(model.IsValid())));

        }

        [HttpDelete("{id}")]
        public void Delete(Guid id)
        {
            _service.Delete(id);
        }
    }
}
