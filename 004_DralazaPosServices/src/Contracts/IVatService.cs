/*
 * Declares synchronous VAT CRUD keyed by Guid, plus a call that takes a VAT Guid and returns a
 * bool.
 */
using System;
using System.Collections.Generic;
using Dralaza.Pos.Entities;

#nullable enable

namespace Dralaza.Pos.Services.Contracts
{
    public interface IVatService
    {
        IEnumerable<Vat> Search();

        Vat Details(Guid id);

        Vat Create(Vat vat);

        Vat Update(Guid id, Vat vat);

        void Delete(Guid id);

        bool UpdateProductWithVat(Guid vatId);
    }
}
