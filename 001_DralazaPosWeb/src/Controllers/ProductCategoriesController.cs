/*
 * Handles product categories over HTTP, converting between ProductCategoryModel and the
 * ProductCategory entity with AutoMapper on both sides of each service call. Create and update
 * validate the model before mapping; activate and deactivate take only the id and return the
 * mapped result. Queries need productcategories.read, all changes except removal need
 * productcategories.write, and removal needs productcategories.delete.
 */
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Services.Contracts;
using Dralaza.Pos.Web.Models;
using System.Collections.Generic;
using System;

namespace Dralaza.Pos.Web.Controllers;

[Route("api/product/categories")]
[Authorize]
public class ProductCategoriesController : Controller
{
    private readonly IProductCategoryService _service;
    private readonly IMapper _mapper;

    public ProductCategoriesController(IMapper mapper, IProductCategoryService service)
    {
        _mapper = mapper;
        _service = service;
    }

    [HttpGet]
    [Authorize(Policy = "productcategories.read")]
    public IEnumerable<ProductCategoryModel> Search()
    {
        return _mapper.Map<IEnumerable<ProductCategoryModel>>(_service.Search());
    }

    [HttpGet("{id}")]
    [Authorize(Policy = "productcategories.read")]
    public ProductCategoryModel Details([FromRoute] Guid id)
    {
        return _mapper.Map<ProductCategoryModel>(_service.Details(id));
    }

    /// <summary>
    /// Create and Update share the write policy while Delete has its own delete policy, so editing
    /// rights do not include removal.
    /// </summary>
    [HttpPost]
    [Authorize(Policy = "productcategories.write")]
    public ProductCategoryModel Create([FromBody] ProductCategoryModel model)
    {
        model.IsValid(false);
        return _mapper.Map<ProductCategoryModel>(_service.Create(_mapper.Map<ProductCategory>(model)));
    }
 
    [HttpPut("{id}")]
    [Authorize(Policy = "productcategories.write")]
    public ProductCategoryModel Update([FromRoute] Guid id, [FromBody] ProductCategoryModel model)
    {
        model.IsValid(false);
        return _mapper.Map<ProductCategoryModel>(_service.Update(id, _mapper.Map<ProductCategory>(model)));
    }

    [HttpDelete("{id}")]
    [Authorize(Policy = "productcategories.delete")]
    public void Delete([FromRoute] Guid id)
    {
        _service.Delete(id);
    }
    
    /// <summary>
    /// The extra activate segment separates this from the plain PUT on {id}; there is no body, and
    /// the service receives only the id.
    /// </summary>
    [HttpPut("{id}/activate")]
    [Authorize(Policy = "productcategories.write")]
    public ProductCategoryModel Activate([FromRoute] Guid id)
    {
        return _mapper.Map<ProductCategoryModel>(_service.Activate(id));
    }

    [HttpPut("{id}/deactivate")]
    [Authorize(Policy = "productcategories.write")]
    public ProductCategoryModel Deactivate([FromRoute] Guid id)
    {
        return _mapper.Map<ProductCategoryModel>(_service.Deactivate(id));
    }   
}
