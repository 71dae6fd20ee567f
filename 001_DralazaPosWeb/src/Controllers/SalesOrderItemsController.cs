/*
 * Handles the line items of one sales order under api/sales/order/{salesOrderId}/items, with most
 * actions also requiring a salesorderitems read, write or delete policy. Single-item Create and
 * Update validate the incoming model, convert it to an entity with the statically imported
 * one-argument Map, call ISalesOrderItemService, and turn the result back into a
 * SalesOrderItemModel with the two-argument Map and the injected IMapper. The fetch, combo, bulk,
 * delete and payment-history actions skip that mapping and return service results directly.
 */
using System;
using System.Collections.Generic;
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Services;
using Dralaza.Pos.Services.Contracts;
using Dralaza.Pos.Web.Models;
using Dralaza.Pos.Web.Models.Mappers;
using static Dralaza.Pos.Web.Models.Mappers.SalesOrderItemMapper;

namespace Dralaza.Pos.Web.Controllers;

[Route("api/sales/order/{salesOrderId}/items")]
[Authorize]
public class SalesOrderItemsController : Controller
{
    private readonly ISalesOrderItemService _service;
    private readonly IMapper _mapper;
    private readonly PosConfig posConfig;

    public SalesOrderItemsController(
        IMapper mapper, ISalesOrderItemService service, PosConfig posConfig
    )
    {
        _mapper = mapper;
        _service = service;
        this.posConfig = posConfig;
    }

    [HttpGet]
    [Authorize(Policy = "salesorderitems.read")]
    public IEnumerable<SalesOrderItemModel> Search([FromRoute] Guid salesOrderId)
    {
        // salesOrderId comes from the class-level route prefix; the service result goes through
        // the two-argument Map, which needs the IMapper to build response models.
        var lastKitchenSentItems = _service.Search(salesOrderId);
        return Map(lastKitchenSentItems, _mapper);
    }

    /// <summary>
    /// Carries no policy beyond the class-level Authorize and returns the service's fetch models
    /// unmapped.
    /// </summary>
    [HttpGet("fetch")]
    public List<SalesOrderItemFetchModel> GetOrderItemsRaw([FromRoute] Guid salesOrderId)
        => _service.GetOrderItemsRaw(salesOrderId);

    [HttpGet("getComboItems/{salesOrderItemId}")]
    [Authorize(Policy = "salesorderitems.read")]
    public List<ComboParentItemsFetchModel> SearchComboItems([FromRoute] Guid salesOrderItemId)
    {
        var comboItems = _service.GetComboParentItemsRaw(salesOrderItemId);
        return comboItems;
    }

    [HttpGet("{id}")]
    [Authorize(Policy = "salesorderitems.read")]
    public SalesOrderItemModel Details([FromRoute] Guid id)
    {
        var lastKitchenSentItems = _service.Details(id);
        return Map(lastKitchenSentItems, _mapper);
    }

    /// <summary>
    /// status binds as a bool, so the segment must read as true or false.
    /// </summary>
    [HttpPost("{employeeId}/{status}")]
    [Authorize(Policy = "salesorderitems.write")]
    public SalesOrderItemModel Create(
        [FromBody] SalesOrderItemModel model, [FromRoute] Guid employeeId,
        [FromRoute] bool status
    )
    {
        // Validation runs before conversion; its result is not checked here, so it affects the
        // request only through what IsValid itself does.
        model.IsValid(false);

        var salesOrderItemEntity = Map(model);
        var salesOrderItem = _service.Create(salesOrderItemEntity, employeeId, status);
        return Map(salesOrderItem, _mapper);
    }

    /// <summary>
    /// Route values bind by name, so their order in the template need not match the parameter list;
    /// because {staffFlag} is a required segment, its default of false is never used when the route
    /// matches.
    /// </summary>
    [HttpPost("createBulk/{employeeId}/{status}/{staffFlag}/{currentEmployeeId}/{deviceId}/{clid}")]
    [Authorize(Policy = "salesorderitems.write")]
    public List<SalesOrderItemFetchModel> CreateBulk(
        [FromRoute] Guid salesOrderId, [FromRoute] Guid employeeId,
        [FromBody] List<SalesOrderItem> list,
        [FromRoute] bool status,
        [FromRoute] string deviceId,
        [FromRoute] Guid currentEmployeeId,
        [FromRoute] Guid? clid,
        [FromRoute] bool staffFlag = false
    )
        => _service.CreateBulk(
            salesOrderId, employeeId, list, status, deviceId, currentEmployeeId, clid, staffFlag
        );

    /// <summary>
    /// Takes raw SalesOrderItem entities from the body and returns the service's entities without
    /// any model mapping.
    /// </summary>
    [HttpPost("comboItemsCreateBulk")]
    [Authorize(Policy = "salesorderitems.write")]
    public IEnumerable<SalesOrderItem> ComboItemsCreateBulk(
        [FromRoute] Guid salesOrderId, [FromBody] List<SalesOrderItem> list
    )
        => _service.ComboItemsCreateBulk(salesOrderId, list);

    [HttpPut("{id}")]
    [Authorize(Policy = "salesorderitems.write")]
    public SalesOrderItemModel Update([FromRoute] Guid id, [FromBody] SalesOrderItemModel model)
    {
        model.IsValid(false);

        var salesOrderItemEntity = Map(model);
        var x = _service.Update(id, salesOrderItemEntity);
        return Map(x, _mapper);
    }

    /// <summary>
    /// The service result is wrapped in an anonymous object, so the response body is an object with
    /// a single Data property.
    /// </summary>
    [HttpDelete("{id}/{isAdmin}/{deviceId}/{currentEmployeeId}")]
    [Authorize(Policy = "salesorderitems.delete")]
    public object Delete(
        [FromRoute] Guid id, [FromRoute] bool isAdmin, [FromRoute] string deviceId,
        [FromRoute] Guid currentEmployeeId
    )
        => new { Data = _service.Delete(id, isAdmin, deviceId, currentEmployeeId) };

    /// <summary>
    /// Only Id, DocumentId and Payload are copied from the model into the new PaymentHistory.
    /// </summary>
    [HttpPost("payment/history")]
    [Authorize(Policy = "salesorderitems.write")]
    public object AddPaymentHistory([FromBody] PaymentHistoryModel model)
        => _service.AddPaymentHistory(
            new PaymentHistory { Id = model.Id, DocumentId = model.DocumentId, Payload = model.Payload }
        );

    /// <summary>
    /// This Authorize repeats the class-level one without a policy, so any authenticated caller can
    /// read payment history by document id.
    /// </summary>
    [HttpGet("payment/history/{documentId}")]
    [Authorize]
    public object GetOrderPaymentHistoryById([FromRoute] Guid documentId)
        => _service.GetOrderPaymentHistoryById(documentId);
}
