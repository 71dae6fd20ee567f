/*
 * Converts stock change lines between entity and web model. Entity-to-model copies the scalar
 * fields and, when present, the product through the injected AutoMapper instance; model-to-entity
 * copies the same scalars only and rejects a null model.
 */
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;

namespace Dralaza.Pos.Web.Models.Mappers
{
    public class StockChangeItemMapper
    {
        /// <summary>
        /// ToList maps eagerly, and a null input sequence makes Select throw ArgumentNullException.
        /// </summary>
        public static IEnumerable<StockChangeItemModel> Map(IEnumerable<StockChangeItem> stockChangeItems, IMapper mapper) =>
            stockChangeItems.Select(e => Map(e, mapper)).ToList();

        public static IEnumerable<StockChangeItem> Map(IEnumerable<StockChangeItemModel> models) => models.Select(Map).ToList();

        public static StockChangeItemModel Map(StockChangeItem stockChangeItem, IMapper mapper)
        {
            var model = new StockChangeItemModel
            {
                Id = stockChangeItem.Id,
                ProductId = stockChangeItem.ProductId,
                Quantity = stockChangeItem.Quantity,
                DocumentId = stockChangeItem.DocumentId,
                LastQuantity = stockChangeItem.LastQuantity,
                EmployeeId = stockChangeItem.EmployeeId,
            };
            
            // The AutoMapper target here is the Product entity type, so the model's Product
            // receives a Product object mapped from the entity's product.
            if (stockChangeItem.Product != null) model.Product = mapper.Map<Product>(stockChangeItem.Product);
            
            return model;
        }

        /// <summary>
        /// Product is not rebuilt, so only ProductId links the resulting line to its product; a
        /// null model throws the bad-request exception before any field is read.
        /// </summary>
        public static StockChangeItem Map(StockChangeItemModel model)
        {
            if (model == null) throw new DralazaPosBadRequestException("Model could not be deserialized");
            var stockChangeItem = new StockChangeItem
            {
                Id = model.Id,
                ProductId = model.ProductId,
                Quantity = model.Quantity,
                DocumentId = model.DocumentId,
                LastQuantity = model.LastQuantity,
                EmployeeId = model.EmployeeId,
            };

            return stockChangeItem;
        }
    }
}
