/*
 * Keeps product prices in step with price lists through raw SQL that runs at once rather than
 * waiting for SaveChanges.
 */
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Extensions;

namespace Dralaza.Pos.Data.Repositories;

public class PriceListRepository : GenericRepository<PriceList>, IPriceListRepository
{
    public PriceListRepository(PosDbContext context) : base(context)
    {
    }

    public void MakePriceListsInactive(Guid id)
    {
        // Deactivates every price list but the given one, whose own Active flag is not touched.
        var query = "update \"PriceLists\" set \"Active\"=false where \"Id\"!={0}";
        Context.Database.ExecuteSqlRaw(query, id);
    }

    public void UpdateProductPrices(Guid id)
    {
        // Copies each item price of the given list onto its product; products without an item in
        // that list keep their price.
        var query = "update \"Products\" as P set \"Price\"=PL.\"Price\" from \"PriceListItems\" as PL where P.\"Id\"=PL.\"ProductId\" and PL.\"PriceListId\"={0}";
        Context.Database.ExecuteSqlRaw(query, id);
    }

    public void UpdateProductPriceActiveList(Guid productId, double price)
    {
        // Looks up this product's item in an active price list; with no ordering, which match is
        // taken among several is not fixed.
        var productsPriceId = (from k in Context.PriceLists
            join soi in Context.PriceListItems on k.Id equals soi.PriceListId
            where soi.ProductId == productId && k.Active
            select soi.Id).FirstOrDefault();
        if (productsPriceId.IsNotNull())
        {
            var priceUpdate = "update \"PriceListItems\" set \"Price\"={0}" +
                              " where \"Id\"={1}";
            Context.Database.ExecuteSqlRaw(priceUpdate, price, productsPriceId);
        }
    }
}
