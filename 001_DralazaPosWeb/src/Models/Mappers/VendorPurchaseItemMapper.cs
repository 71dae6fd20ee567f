/*
 * Converts vendor purchase lines between entity and web model. Entity-to-model copies quantity,
 * price and amount fields and attaches product and VAT objects through the injected AutoMapper
 * instance when present. Model-to-entity copies only the identifying and input fields and rejects
 * a null model.
 */
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;

namespace Dralaza.Pos.Web.Models.Mappers
{
    public class VendorPurchaseItemMapper
    {
        public static IEnumerable<VendorPurchaseItemModel> Map(IEnumerable<VendorPurchaseItem> vendorPurchaseItems, IMapper mapper) =>
            vendorPurchaseItems.Select(e => Map(e, mapper)).ToList();

        /// <summary>
        /// Each element goes through the single-model overload, so a null entry throws the
        /// bad-request exception.
        /// </summary>
        public static IEnumerable<VendorPurchaseItem> Map(IEnumerable<VendorPurchaseItemModel> models) => models.Select(Map).ToList();

        public static VendorPurchaseItemModel Map(VendorPurchaseItem vendorPurchaseItem, IMapper mapper)
        {
            var model = new VendorPurchaseItemModel
            {
                Id = vendorPurchaseItem.Id,
                ProductId = vendorPurchaseItem.ProductId,
                VatId = vendorPurchaseItem.VatId,
                Quantity = vendorPurchaseItem.Quantity,
                PricePerUnit = vendorPurchaseItem.PricePerUnit,
                DocumentId = vendorPurchaseItem.DocumentId,
                VatAmount = vendorPurchaseItem.VatAmount,
                SubTotal = vendorPurchaseItem.SubTotal,
                Total = vendorPurchaseItem.Total,
            };
            
            // Both AutoMapper targets are entity types, Product and Vat, so the model carries
            // mapped instances of those entities rather than model types.
            if (vendorPurchaseItem.Product != null) model.Product = mapper.Map<Product>(vendorPurchaseItem.Product);
            
            if (vendorPurchaseItem.Vat != null) model.Vat = mapper.Map<Vat>(vendorPurchaseItem.Vat);

            return model;
        }

        /// <summary>
        /// VatAmount, SubTotal and Total are read into the model but not set here, so the entity
        /// receives Id, ProductId, VatId, Quantity, PricePerUnit and DocumentId only.
        /// </summary>
        public static VendorPurchaseItem Map(VendorPurchaseItemModel model)
        {
            if (model == null) throw new DralazaPosBadRequestException("Model could not be deserialized");
            var vendorPurchaseItem = new VendorPurchaseItem
            {
                Id = model.Id,
                ProductId = model.ProductId,
                VatId = model.VatId,
                Quantity = model.Quantity,
                PricePerUnit = model.PricePerUnit,
                DocumentId = model.DocumentId,
            };

            return vendorPurchaseItem;
        }
    }
}
