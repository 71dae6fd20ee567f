/*
 * Exposes price lists and their items over HTTP, passing each request to the price list service
 * and returning its entities without mapping. Item routes nest under a list id, as in
 * api/priceLists/{priceListId}/items/{id}. All actions need an authenticated user; only bulk item
 * creation adds a named policy.
 */
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Services.Contracts;
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Web.Controllers;

[Route("api/priceLists")]
[Authorize]
public class PriceListsController : Controller
{
    private readonly IPriceListService _service;
    private readonly IMapper _mapper;

    public PriceListsController(IMapper mapper, IPriceListService service)
    {
        _mapper = mapper;
        _service = service;
    }

    [HttpGet]
    public IEnumerable<PriceList> Search()
    {
        return _service.Search();
    }

    [HttpGet("{id}")]
    public PriceList Details([FromRoute] Guid id)
    {
        return _service.Details(id);
    }

    [HttpPost]
    public PriceList Create([FromBody] PriceList model)
    {
        return _service.Create(model);
    }

    /// <summary>
    /// The literal backup segment keeps this apart from the plain collection POST, and it takes no
    /// body.
    /// </summary>
    [HttpPost("backup")]
    public IEnumerable<PriceList> CreateBackupList()
    {
        return _service.CreateBackupList();
    }

    [HttpPut("{id}")]
    public PriceList Update([FromRoute] Guid id, [FromBody] PriceList model)
    {
        return _service.Update(id, model);
    }

    [HttpDelete("{id}")]
    public void Delete([FromRoute] Guid id)
    {
        _service.Delete(id);
    }

    [HttpGet("{priceListId}/items")]
    public IEnumerable<PriceListItem> SearchItems([FromRoute]Guid priceListId)
    {
        return _service.SearchItems(priceListId);
    }

    [HttpPost("{priceListId}/items")]
    public PriceListItem CreateItem([FromBody] PriceListItem model)
    {
        return _service.CreateItem(model);
    }

    /// <summary>
    /// Shares its name with the list Update and is told apart only by its route template; only id
    /// reaches the service.
    /// </summary>
    [HttpPut("{priceListId}/items/{id}")]
    public PriceListItem Update([FromRoute] Guid id, [FromBody] PriceListItem model)
    {
        return _service.UpdateItem(id, model);
    }

    /// <summary>
    /// Needs the salesorderitems.write policy on top of the class-level authentication.
    /// </summary>
    [HttpPost("{priceListId}/items/createBulk")]
    [Authorize(Policy = "salesorderitems.write")]
    public IEnumerable<PriceListItem> CreateBulk([FromRoute] Guid priceListId, [FromBody] List<PriceListItem> list)
    {
        return _service.CreateBulk(priceListId, list);
    }

    [HttpDelete("{priceListId}/items/{id}")]
    public void DeleteItem([FromRoute] Guid id)
    {
        _service.DeleteItem(id);
    }

    /// <summary>
    /// price has no FromRoute, yet default binding fills it from the route value of the same name,
    /// parsed with the invariant culture, so a path ending in /12.5 passes 12.5.
    /// </summary>
    [HttpGet("activeList/product/{productId}/{price}")]
    public void UpdateProductPriceActiveList([FromRoute] Guid productId, double price)
    {
        _service.UpdateProductPriceActiveList(productId, price);
    }
}
