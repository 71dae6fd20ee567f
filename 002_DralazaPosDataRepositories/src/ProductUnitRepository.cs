/*
 * Repository for ProductUnit records that inherits all its behaviour from
 * ActivatableGenericRepository and adds no members of its own.
 */
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework;

namespace Dralaza.Pos.Data.Repositories
{
    public class ProductUnitRepository : ActivatableGenericRepository<ProductUnit>, IProductUnitRepository
    {
        public ProductUnitRepository(PosDbContext context) : base(context)
        {
        }
    }
}
