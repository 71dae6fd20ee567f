/*
 * Declares synchronous voucher CRUD; details, update and delete are keyed by Guid, and search
 * takes no filter.
 */
using System;
using System.Collections.Generic;
using Dralaza.Pos.Entities;

#nullable enable

namespace Dralaza.Pos.Services.Contracts
{
    public interface IVoucherService
    {
        IEnumerable<Voucher> Search();

        Voucher Details(Guid id);

        Voucher Create(Voucher voucher);

        Voucher Update(Guid id, Voucher voucher);

        void Delete(Guid id);
    }
}
