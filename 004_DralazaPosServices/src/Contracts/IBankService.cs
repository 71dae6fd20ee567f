/*
 * Declares create, read, update and delete for banks, with search optionally narrowed to a
 * country, plus a bank migration step.
 */
using Dralaza.Pos.Entities;
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Services.Contracts
{
    public interface IBankService
    {
        IEnumerable<Bank> Search(Guid? countryId);
        Bank Details(Guid id);
        Bank Create(Bank menu);
        Bank Update(Guid id, Bank menu);
        void Delete(Guid id);
        void MigrateBanks();
    }
}
