/*
 * Deletes all items under a parent product with one raw SQL statement that runs at once, outside
 * SaveChanges.
 */
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories;

public class ProductItemRepository : GenericRepository<ProductItem>, IProductItemRepository
{
    public ProductItemRepository(PosDbContext context) : base(context)
    {
    }

    public void DeleteProductItems(Guid parentId)
    {
        // The parent id is passed as a SQL parameter.
        var query = "delete from \"ProductItems\" where \"ParentProductId\"= {0}";
        var res = Context.Database.ExecuteSqlRaw(query, parentId);
    }
}
