/*
 * Exposes the items of a parent product over HTTP in the same shape as the add-on endpoints.
 * ProductItemModel is mapped to ProductItem before each service call and back after it, with write
 * actions validated first. Queries need productitems.read, create and update need
 * productitems.write, and deletion needs productitems.delete, on top of authentication.
 */
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Services.Contracts;
using Dralaza.Pos.Web.Models;
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Web.Controllers;

[Route("api/product/{parentProductId}/items")]
[Authorize]
public class ProductItemsController : Controller
{
    private readonly IProductItemService _service;
    private readonly IMapper _mapper;

    public ProductItemsController(IMapper mapper, IProductItemService service)
    {
        _mapper = mapper;
        _service = service;
    }

    [HttpGet]
    [Authorize(Policy = "productitems.read")]
    public IEnumerable<ProductItemModel> Search([FromRoute] Guid parentProductId)
    {
        return _mapper.Map<IEnumerable<ProductItemModel>>(_service.Search(parentProductId));
    }

    /// <summary>
    /// Lookup goes by id alone; the parentProductId in the route prefix is not read by this action.
    /// </summary>
    [HttpGet("{id}")]
    [Authorize(Policy = "productitems.read")]
    public ProductItemModel Details([FromRoute] Guid id)
    {
        return _mapper.Map<ProductItemModel>(_service.Details(id));
    }

    [HttpPost]
    [Authorize(Policy = "productitems.write")]
    public ProductItemModel Create([FromBody] ProductItemModel model)
    {
        // The result is ignored; validation just has to run before the mapping on the next line.
        model.IsValid(false);
        return _mapper.Map<ProductItemModel>(_service.Create(_mapper.Map<ProductItem>(model)));
    }
 
    [HttpPut("{id}")]
    [Authorize(Policy = "productitems.write")]
    public ProductItemModel Update([FromRoute] Guid id, [FromBody] ProductItemModel model)
    {
        model.IsValid(false);
        return _mapper.Map<ProductItemModel>(_service.Update(id, _mapper.Map<ProductItem>(model)));
    }

    [HttpDelete("{id}")]
    [Authorize(Policy = "productitems.delete")]
    public void Delete([FromRoute] Guid id)
    {
        _service.Delete(id);
    }
}
