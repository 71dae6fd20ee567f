/*
 * Gives product addons the inherited generic data access unchanged, with no members of its own.
 */
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories;

public class ProductAddonRepository : GenericRepository<ProductAddon>, IProductAddonRepository
{
    public ProductAddonRepository(PosDbContext context) : base(context)
    {
    }
}
