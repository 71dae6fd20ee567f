/*
 * Manages VAT records over an IVatRepository. Reads hide soft-deleted rows and creation assigns a
 * fresh Guid. Updates copy only a changed level or a deleted flag, and deletion falls back to soft
 * deletion when the repository's delete throws.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Services.Contracts;

#endregion

namespace Dralaza.Pos.Services;

public class VatService : IVatService
{
    private readonly IVatRepository _repository;

    public VatService(IVatRepository repository)
    {
        _repository = repository;
    }

    public IEnumerable<Vat> Search()
    {
        // Soft-deleted rates are filtered out here, but Details still returns them by id.
        return _repository.Search().Where(e => !e.Deleted);
    }

    public Vat Details(Guid id)
    {
        return _repository.Details(id);
    }

    public Vat Create(Vat vat)
    {
        vat.Id = Guid.NewGuid();
        return _repository.Create(vat);
    }

    public Vat Update(Guid id, Vat vat)
    {
        var det = Details(id);
        var saveChanges = false;
        
        // Levels within 0.01 count as equal: stored 20.0 and incoming 20.005 differ by 0.005, so
        // nothing is saved.
        if (Math.Abs(det.Level - vat.Level)>0.01)
        {
            det.Level = vat.Level;
            saveChanges = true;
        }

        if (vat.Deleted)
        {
            det.Deleted = vat.Deleted;
            saveChanges = true;
        }

        return saveChanges ? _repository.Update(det) : det;
    }

    public void Delete(Guid id)
    {
        try
        {
            _repository.Delete(id);
        }
        catch
        {
            var det = Details(id);
            det.Deleted = true;
            Update(id, det);
        }
    }
    
    public bool UpdateProductWithVat(Guid vatId)
    {
        return _repository.UpdateProductWithVat(vatId);
    }
}
