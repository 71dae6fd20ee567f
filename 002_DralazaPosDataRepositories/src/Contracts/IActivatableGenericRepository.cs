/*
 * Extends the generic repository contract with Activate and Deactivate, each taking an entity id
 * and returning the entity.
 */
using Dralaza.Pos.Entities.Contracts;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
    public interface IActivatableGenericRepository<TEntity> : IGenericRepository<TEntity> where TEntity : class, IActivatableEntity
    {
        TEntity Activate(Guid id);
        TEntity Deactivate(Guid id);
    }
}
