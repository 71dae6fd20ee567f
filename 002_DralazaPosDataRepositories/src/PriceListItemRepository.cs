/*
 * Gives price list items the inherited generic data access unchanged, with no members of its own.
 */
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories;

public class PriceListItemRepository : GenericRepository<PriceListItem>, IPriceListItemRepository
{
    public PriceListItemRepository(PosDbContext context) : base(context)
    {
    }
}
