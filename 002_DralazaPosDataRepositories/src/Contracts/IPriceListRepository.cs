/*
 * Price list contract adding deactivation and product price updates keyed by a price-list id, and
 * setting one product's price on the active list.
 */
using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
    public interface IPriceListRepository : IGenericRepository<PriceList>
    {
        void MakePriceListsInactive(Guid id);
        void UpdateProductPrices(Guid id);
        void UpdateProductPriceActiveList(Guid productId, double price);
    }
}
