/*
 * Translates sales-order line items between the SalesOrderItem entity and SalesOrderItemModel,
 * copying quantities, prices, flags and timestamps property by property. From entity to model, it
 * also converts an attached Product through the AutoMapper IMapper the caller passes in, so that
 * instance needs a mapping for it. The collection overloads delegate to the single-item overloads
 * and return lists built with ToList. Null models are rejected with DralazaPosBadRequestException.
 */
using Dralaza.Pos.Entities;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Dralaza.Pos.Framework.Exceptions;

namespace Dralaza.Pos.Web.Models.Mappers
{
    public class SalesOrderItemMapper
    {
        /// <summary>
        /// The same IMapper instance is handed to every element, so product conversion uses one
        /// configuration for the whole list.
        /// </summary>
        public static IEnumerable<SalesOrderItemModel> Map(IEnumerable<SalesOrderItem> salesOrderItems, IMapper mapper)
        {
            return salesOrderItems.Select(e => Map(e, mapper)).ToList();
        }

        /// <summary>
        /// The method group Map binds to the model-to-entity overload, so one null element raises
        /// the bad-request exception and the whole list is abandoned.
        /// </summary>
        public static IEnumerable<SalesOrderItem> Map(IEnumerable<SalesOrderItemModel> models)
        {
            return models.Select(Map).ToList();
        }

        /// <summary>
        /// Expects a non-null item, since its properties are read without a guard; LastQuantity,
        /// LastUpdatedQuantity and ScreenLastQuantity are copied as they are, not recomputed.
        /// </summary>
        public static SalesOrderItemModel Map(SalesOrderItem salesOrderItem, IMapper mapper)
        {
            var model = new SalesOrderItemModel
            {
                Id = salesOrderItem.Id,
                ProductId = salesOrderItem.ProductId,
                VatId = salesOrderItem.VatId,
                Quantity = salesOrderItem.Quantity,
                PricePerUnit = salesOrderItem.PricePerUnit,
                DocumentId = salesOrderItem.DocumentId,
                VatAmount = salesOrderItem.VatAmount,
                SubTotal = salesOrderItem.SubTotal,
                Total = salesOrderItem.Total,
                Description = salesOrderItem.Description,
                SalesOrderId = salesOrderItem.SalesOrderId,
                LastQuantity = salesOrderItem.LastQuantity,
                IsComboItem = salesOrderItem.IsComboItem,
                IsPrinted = salesOrderItem.IsPrinted,
                IndexNumber = salesOrderItem.IndexNumber,
                LastUpdated = salesOrderItem.LastUpdated,
                LastUpdatedQuantity = salesOrderItem.LastUpdatedQuantity,
                VoucherValue = salesOrderItem.VoucherValue,
                ReturnFlag = salesOrderItem.ReturnFlag,
                Damaged = salesOrderItem.Damaged,
                HappyHourFlag = salesOrderItem.HappyHourFlag,
                ScreenLastQuantity = salesOrderItem.ScreenLastQuantity
            };

            // Product is converted only when the navigation property is loaded; otherwise
            // model.Product keeps its default and only ProductId identifies the product.
            if (salesOrderItem.Product != null)
            {
                model.Product = mapper.Map<Product>(salesOrderItem.Product);
            }
            return model;
        }

        public static SalesOrderItem Map(SalesOrderItemModel model)
        {
            // Rejects a null model as an undeserializable request; the Product navigation is not
            // rebuilt, so only ProductId links the new entity to its product.
            if (model == null) throw new DralazaPosBadRequestException("Model could not be deserialized");

            var salesOrderItem = new SalesOrderItem
            {
                Id = model.Id,
                ProductId = model.ProductId,
                VatId = model.VatId,
                Quantity = model.Quantity,
                PricePerUnit = model.PricePerUnit,
                DocumentId = model.DocumentId,
                Description = model.Description,
                SalesOrderId = model.SalesOrderId,
                LastQuantity = model.LastQuantity,
                IsComboItem = model.IsComboItem,
                IsPrinted = model.IsPrinted,
                IndexNumber = model.IndexNumber,
                LastUpdated = model.LastUpdated,
                LastUpdatedQuantity = model.LastUpdatedQuantity,
                VoucherValue = model.VoucherValue,
                ReturnFlag = model.ReturnFlag,
                Damaged = model.Damaged,
                HappyHourFlag = model.HappyHourFlag,
                ScreenLastQuantity = model.ScreenLastQuantity
            };
            return salesOrderItem;
        }
    }
}
