/*
 * Adds activate and deactivate operations to the generic repository for entities with an Active
 * flag. Each one loads the entity by Id without tracking and throws a not-found exception if it is
 * absent. Otherwise it sets the flag, saves at once and returns the entity.
 */
using System;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities.Contracts;
using Dralaza.Pos.Framework.Exceptions;

namespace Dralaza.Pos.Data.Repositories;

public class ActivatableGenericRepository<TEntity> : GenericRepository<TEntity>, IActivatableGenericRepository<TEntity>
    where TEntity : class, IActivatableEntity
{
    /// <summary>
    /// Protected, so only derived repositories create it; they pass their context on to the base.
    /// </summary>
    protected ActivatableGenericRepository(PosDbContext context)
        : base(context)
    {
    }

    /// <summary>
    /// Activate an entity
    /// </summary>
    /// <param name="id">entity id</param>
    public TEntity Activate(Guid id)
    {
        //* check if the entity exist
        var entity = Context.Set<TEntity>()
            .AsNoTracking()
            .FirstOrDefault(e => e.Id == id);

        if (entity == null)
            throw new DralazaPosNotFoundException("Entity not found");

        // The entity was read untracked, so changing the flag alone is invisible to the context;
        // Update attaches it and marks every column modified so SaveChanges writes the row.
        entity.Active = true;

        //* Save changes
        Context.Set<TEntity>()
            .Update(entity);

        Context.SaveChanges();
        return entity;
    }

    /// <summary>
    /// Deactivate an entity
    /// </summary>
    /// <param name="id">entity id</param>
    public TEntity Deactivate(Guid id)
    {
        var entity = Context.Set<TEntity>()
            .AsNoTracking()
            .FirstOrDefault(e => e.Id == id);

        if (entity == null)
            throw new DralazaPosNotFoundException("Entity not found");

        entity.Active = false;

        Context.Set<TEntity>()
            .Update(entity);
        Context.SaveChanges();
        return entity;
    }
}
