/*
 * Manages the add-ons of a parent product over HTTP. Each call maps ProductAddonModel to the
 * ProductAddon entity before the service and back after it, and write actions validate the model
 * first. Every action needs authentication plus the productaddons read, write or delete policy
 * that matches its kind.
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

[Route("api/product/{parentProductId}/addons")]
[Authorize]
public class ProductAddonsController : Controller
{
    private readonly IProductAddonService _service;
    private readonly IMapper _mapper;

    public ProductAddonsController(IMapper mapper, IProductAddonService service)
    {
        _mapper = mapper;
        _service = service;
    }

    [HttpGet]
    [Authorize(Policy = "productaddons.read")]
    public IEnumerable<ProductAddonModel> Search([FromRoute] Guid parentProductId)
    {
        return _mapper.Map<IEnumerable<ProductAddonModel>>(_service.Search(parentProductId));
    }

    [HttpGet("{id}")]
    [Authorize(Policy = "productaddons.read")]
    public ProductAddonModel Details([FromRoute] Guid id)
    {
        return _mapper.Map<ProductAddonModel>(_service.Details(id));
    }

    [HttpPost]
    [Authorize(Policy = "productaddons.write")]
    public ProductAddonModel Create([FromBody] ProductAddonModel model)
    {
        // The return value is discarded and the model itself is mapped next, so what matters is
        // that the check comes before mapping.
        model.IsValid(false);
        return _mapper.Map<ProductAddonModel>(_service.Create(_mapper.Map<ProductAddon>(model)));
    }
 
    [HttpPut("{id}")]
    [Authorize(Policy = "productaddons.write")]
    public ProductAddonModel Update([FromRoute] Guid id, [FromBody] ProductAddonModel model)
    {
        model.IsValid(false);
        return _mapper.Map<ProductAddonModel>(_service.Update(id, _mapper.Map<ProductAddon>(model)));
    }

    [HttpDelete("{id}")]
    [Authorize(Policy = "productaddons.delete")]
    public void Delete([FromRoute] Guid id)
    {
        _service.Delete(id);
    }
}
