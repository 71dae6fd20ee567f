/*
 * Manages product units on top of a repository. Search returns a deferred query that hides
 * soft-deleted units and eager-loads each unit's parent. Create assigns a fresh id, then validates
 * before saving. Update loads the stored unit, copies over only the fields that differ, and
 * validates and saves only when something changed. Delete first tries a hard delete; if that
 * throws, it falls back to a soft delete through Update.
 */
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Services.Contracts;

namespace Dralaza.Pos.Services
{
    public class ProductUnitService : IProductUnitService
    {
        private readonly IProductUnitRepository _repository;

        public ProductUnitService(IProductUnitRepository repository)
        {
            _repository = repository;
        }

        public IEnumerable<ProductUnit> Search()
        {
            // Where and Include build onto the repository's query, so the filter and the parent
            // load run in one database query when the caller enumerates the result.
            return _repository.Search().Where(e => !e.Deleted).Include(e => e.ParentUnit);
        }

        public ProductUnit Details(Guid id)
        {
            return _repository.Details(id);
        }

        public ProductUnit Create(ProductUnit productUnit)
        {
            // Any id the caller supplied is overwritten, so each created unit gets a new Guid.
            productUnit.Id = Guid.NewGuid();

            productUnit.IsValid();

            return _repository.Create(productUnit);
        }

        public ProductUnit Update(Guid id, ProductUnit productUnit)
        {
            var productUnitEntity = Details(id);
            var changed = false;
            if (productUnitEntity.Name != productUnit.Name)
            {
                productUnitEntity.Name = productUnit.Name;
                changed = true;
            }

            if (productUnitEntity.ParentUnitId != productUnit.ParentUnitId)
            {
                productUnitEntity.ParentUnitId = productUnit.ParentUnitId;
                // The navigation is reloaded so that it matches the new parent id; it is cleared
                // when IsNullOrEmpty holds for that id.
                productUnitEntity.ParentUnit = productUnit.ParentUnitId.IsNullOrEmpty() ? null : _repository.Details(productUnit.ParentUnitId!.Value);
                changed = true;
            }

            if (productUnitEntity.RelativeValue != productUnit.RelativeValue)
            {
                productUnitEntity.RelativeValue = productUnit.RelativeValue;
                changed = true;
            }

            if (productUnitEntity.Active != productUnit.Active)
            {
                productUnitEntity.Active = productUnit.Active;
                changed = true;
            }

            // Deleted is copied only when the incoming value is true, so Update can set the flag
            // but never clear it.
            if (productUnit.Deleted)
            {
                productUnitEntity.Deleted = productUnit.Deleted;
                changed = true;
            }

            // If every compared field matches, nothing is validated or written and the loaded
            // entity is returned as it is.
            if (changed)
            {
                productUnitEntity.IsValid(true);
                _repository.Update(productUnitEntity);
            }

            return productUnitEntity;
        }

        public void Delete(Guid id)
        {
            try
            {
                _repository.Delete(id);
            }
            catch (Exception)
            {
                // Any exception from the hard delete leads here. The unit is loaded, flagged
                // Deleted and passed to Update, whose Deleted branch sets changed, so the unit is
                // validated and saved as soft-deleted.
                var productUnit = Details(id);
                productUnit.Deleted = true;
                Update(id, productUnit);
            }
        }

        public ProductUnit Activate(Guid id)
        {
            return _repository.Activate(id);
        }

        public ProductUnit Deactivate(Guid id)
        {
            return _repository.Deactivate(id);
        }
    }
}
