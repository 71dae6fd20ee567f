/*
 * Adds deleting the product items that sit under a given parent id.
 */
using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
    public interface IProductItemRepository : IGenericRepository<ProductItem>
    {
        void DeleteProductItems(Guid parentId);
    }
}
