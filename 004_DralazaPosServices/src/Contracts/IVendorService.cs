/*
 * Declares synchronous vendor CRUD: search all, fetch, create, update by Guid and delete by Guid.
 */
using System;
using System.Collections.Generic;
using Dralaza.Pos.Entities;

#nullable enable

namespace Dralaza.Pos.Services.Contracts
{
    public interface IVendorService
    {
        IEnumerable<Vendor> Search();

        Vendor Details(Guid id);

        Vendor Create(Vendor vendor);

        Vendor Update(Guid id, Vendor vendor);

        void Delete(Guid id);
    }
}
