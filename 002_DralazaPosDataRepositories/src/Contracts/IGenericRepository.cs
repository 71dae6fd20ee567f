/*
 * Base contract the repositories here extend: Search and Details take an optional function that
 * shapes the query, and the rest create, update, bulk-create and delete by Guid id.
 */
using Dralaza.Pos.Entities.Contracts;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
    public interface IGenericRepository<TEntity> where TEntity : class, IEntity
    {
        /// <summary>
        /// Search returns IQueryable, so the database query runs only when the caller enumerates
        /// it.
        /// </summary>
        IQueryable<TEntity> Search(Func<IQueryable<TEntity>, IQueryable<TEntity>> query = null);

        TEntity Details(Guid id, Func<IQueryable<TEntity>, IQueryable<TEntity>> query = null);

        TEntity Create(TEntity entity);

        TEntity Update(TEntity entity);

        List<TEntity> CreateBulk(List<TEntity> entities);

        void Delete(Guid id);
    }
}
