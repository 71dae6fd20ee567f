/*
 * Handles the line items of one vendor purchase under
 * api/vendor/purchase/{vendorPurchaseId}/items, routing every call to IVendorPurchaseItemService.
 * Reads and Update convert data through the static VendorPurchaseItemMapper. Its overload that
 * takes IMapper turns entities into VendorPurchaseItemModel, and the overload without IMapper
 * turns a model back into an entity.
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
using Dralaza.Pos.Web.Models.Mappers;

namespace Dralaza.Pos.Web.Controllers
{
    [Route("api/vendor/purchase/{vendorPurchaseId}/items")]
    [Authorize]
    public class VendorPurchaseItemsController : Controller
    {
        private readonly IVendorPurchaseItemService _service;
        private readonly IMapper _mapper;

        public VendorPurchaseItemsController(IMapper mapper, IVendorPurchaseItemService service)
        {
            _mapper = mapper;
            _service = service;
        }

        [HttpGet]
        [Authorize(Policy = "vendorpurchaseitems.read")]
        public IEnumerable<VendorPurchaseItemModel> Search([FromRoute] Guid vendorPurchaseId)
        {
            return VendorPurchaseItemMapper.Map(_service.Search(vendorPurchaseId), _mapper);
        }

        /// <summary>
        /// Asks the service for a product's last purchase price. The route's vendorPurchaseId is
        /// not passed on, so the result does not depend on which purchase the URL names.
        /// </summary>
        [HttpGet("productLastPrice/{productId}")]
        [Authorize(Policy = "vendorpurchaseitems.read")]
        public VendorPurchaseItemModel ProductLastPurchasedPrice([FromRoute] Guid productId)
        {
            return VendorPurchaseItemMapper.Map(_service.ProductLastPurchasedPrice(productId), _mapper);
        }
        
        /// <summary>
        /// Like Update and Delete, this looks the item up by its own id alone, and the
        /// vendorPurchaseId in the route is not read.
        /// </summary>
        [HttpGet("{id}")]
        [Authorize(Policy = "vendorpurchaseitems.read")]
        public VendorPurchaseItemModel Details([FromRoute] Guid id)
        {
            return VendorPurchaseItemMapper.Map(_service.Details(id), _mapper);
        }

        /// <summary>
        /// Accepts and returns raw VendorPurchaseItem entities as a list, bypassing both the model
        /// mapper and the IsValid call that Update makes. The parent purchase id comes from the
        /// route.
        /// </summary>
        [HttpPost]
        [Authorize(Policy = "vendorpurchaseitems.write")]
        public List<VendorPurchaseItem> Create([FromRoute] Guid vendorPurchaseId, [FromBody] List<VendorPurchaseItem> items)
        {
            return _service.Create(vendorPurchaseId, items);
        }

        [HttpPut("{id}")]
        [Authorize(Policy = "vendorpurchaseitems.write")]
        public VendorPurchaseItemModel Update([FromRoute] Guid id, [FromBody] VendorPurchaseItemModel model)
        {
            // The result of this call is ignored, and the model itself is what gets mapped to an
            // entity next.
            model.IsValid(false);
            return VendorPurchaseItemMapper.Map(_service.Update(id, VendorPurchaseItemMapper.Map(model)), _mapper);
        }
      
        [HttpDelete("{id}")]
        [Authorize(Policy = "vendorpurchaseitems.delete")]
        public void Delete([FromRoute] Guid id)
        {
            _service.Delete(id);
        }
    }
}
