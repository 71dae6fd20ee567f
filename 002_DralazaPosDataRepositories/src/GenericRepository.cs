/*
 * Base class for the entity repositories. Each repository holds the injected PosDbContext and
 * reads through Search and Details as untracked queries that the caller can narrow. Create,
 * CreateBulk, Update and Delete each end in SaveChanges, so every call commits at once. Delete
 * reuses Details, so a missing id throws before anything is removed.
 */
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities.Contracts;

namespace Dralaza.Pos.Data.Repositories;

public class GenericRepository<TEntity> : IGenericRepository<TEntity> where TEntity : class, IEntity{
	protected readonly PosDbContext Context;

	protected GenericRepository(PosDbContext context){
		Context = context;
	}

	public IQueryable<TEntity> Search(Func<IQueryable<TEntity>, IQueryable<TEntity>> query = null){
		var items = Context.Set<TEntity>().AsQueryable();
		if (query != null){
			items = query(items);
		}

		// Untracked results are not saved by later SaveChanges calls; edits must go back through
		// Update.
		return items.AsNoTracking();
	}

	public TEntity Details(Guid id, Func<IQueryable<TEntity>, IQueryable<TEntity>> query = null){
		var items = Context.Set<TEntity>().AsQueryable();
		if (query != null){
			items = query(items);
		}

		// The caller's query runs before the id filter, so a filter that excludes the row also
		// throws not-found.
		var entity = items.AsNoTracking().FirstOrDefault(e => e.Id == id);
		if (entity == null)throw new Framework.Exceptions.DralazaPosNotFoundException($"Entity {typeof(TEntity)} not found");
		return entity;
	}

	public TEntity Create(TEntity entity){
		entity.IsValid(false);
		try{
			// Any exception from Attach is swallowed, and Add then marks the entity as Added
			// either way.
			Context.Attach(entity);
		}catch{}

		Context.Set<TEntity>().Add(entity);
		Context.SaveChanges();
		return entity;
	}
	
	public List<TEntity> CreateBulk(List<TEntity> entities)
    {
		entities.ForEach(g => g.IsValid(false));
		try
		{
			Context.AttachRange(entities);
		}
		catch { }

		Context.Set<TEntity>().AddRange(entities);
		Context.SaveChanges();
		return entities;
	}
	public TEntity Update(TEntity entity){
		entity.IsValid(false);
		try{
			Context.Attach(entity);
		}catch{}

		Context.Set<TEntity>().Update(entity);
		Context.SaveChanges();
		return entity;
	}

	public void Delete(Guid id){
		var entityToDelete = Details(id);
		try
		{
			Context.Attach(entityToDelete);
		}
		catch { }

		Context.Set<TEntity>().Remove(entityToDelete);
		try
		{
			Context.SaveChanges();
		}
		catch
		{
			// A delete the database refuses leaves nothing tracked for the caller's next save.
			Context.Entry(entityToDelete).State = EntityState.Detached;
			throw;
		}
	}
}
