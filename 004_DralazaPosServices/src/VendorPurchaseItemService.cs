/*
 * Reads and edits the line items of vendor purchase documents through
 * IVendorPurchaseItemRepository, loading related product, unit and VAT data with Entity Framework
 * Core includes. The last purchase price for a product takes two queries: the first finds the
 * latest completed document date for that product, and the second fetches an item on that date.
 * Updates merge a few fields onto the stored item and save it through UpdateItem.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Services.Contracts;

namespace Dralaza.Pos.Services
{
    public class VendorPurchaseItemService : IVendorPurchaseItemService
    {
        private readonly IVendorPurchaseItemRepository _repository;
        private readonly IProductService _productService;
        private readonly IVatService _vatService;

        public VendorPurchaseItemService(IVendorPurchaseItemRepository repository, IProductService productService, IVatService vatService)
        {
            _repository = repository;
            _productService = productService;
            _vatService = vatService;
        }

        public IEnumerable<VendorPurchaseItem> Search(Guid vendorPurchaseId)
        {
            // Only items of the given document are returned, and Product with its Unit and the Vat
            // are loaded along with each item.
            return _repository.Search().Where(e => e.DocumentId == vendorPurchaseId)
                .Include(c => c.Product).ThenInclude(r => r.Unit).Include(c => c.Vat);
        }

        public VendorPurchaseItem ProductLastPurchasedPrice(Guid productId)
        {
            // This is the latest date among completed documents holding this product; it has no
            // value when no such document exists.
            var date = _repository.Search()
                .Where(e => e.ProductId == productId && e.Document.Status == DocumentStatus.Completed)
                .Max(e => e.Document.Date);

            // Without a completed purchase, a new empty item is returned rather than null, so
            // callers get default field values.
            return date.HasValue? _repository.Search().Where(e => e.ProductId == productId && e.Document.Date == date).Include(c => c.Product).Include(c => c.Vat).FirstOrDefault() : new VendorPurchaseItem();
        }

        public VendorPurchaseItem Details(Guid id)
        {
            return _repository.Details(id);
        }

        public List<VendorPurchaseItem> Create(Guid vendorPurchaseId, List<VendorPurchaseItem> vendorPurchaseItem)
        {
            return _repository.CreateItem(vendorPurchaseId, vendorPurchaseItem);
        }

        public VendorPurchaseItem Update(Guid id, VendorPurchaseItem vendorPurchaseItem)
        {
            var det = Details(id);
            var saveChanges = false;
            if (det.ProductId != vendorPurchaseItem.ProductId)
            {
                det.ProductId = vendorPurchaseItem.ProductId;
                saveChanges = true;
            }

            // VatId is copied unconditionally and sets saveChanges, so UpdateItem runs on every
            // call even when nothing else differs.
            det.VatId = vendorPurchaseItem.VatId;
            saveChanges = true;

            if (det.Quantity != vendorPurchaseItem.Quantity)
            {
                det.Quantity = vendorPurchaseItem.Quantity;
                saveChanges = true;
            }

            if (det.PricePerUnit != vendorPurchaseItem.PricePerUnit)
            {
                det.PricePerUnit = vendorPurchaseItem.PricePerUnit;
                saveChanges = true;
            }

            if (saveChanges)
            {
                _repository.UpdateItem(det);
            }

            return det;
        }

        public void Delete(Guid id)
        {
            _repository.Delete(id);
        }
    }
}
