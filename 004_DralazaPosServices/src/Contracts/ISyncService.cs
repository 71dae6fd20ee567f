/*
 * Declares order synchronisation filtered by optional dates, unit and tenant, full product
 * synchronisation, and a paged data lookup returning an untyped object.
 */
#nullable enable
using System;
using System.Linq;
using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Services.Contracts
{
    public interface ISyncService
    {
        bool SyncOrders(DateTime? from, DateTime? to,Guid? OrganizationalUnitId,Guid? TenantId);

        bool SyncAllProducts();

        object Data(string data, int page, int pageSize);
    }
}
