/*
 * Declares order and full-product synchronisation, each returning a success flag, plus a paged
 * data lookup by string key.
 */
namespace Dralaza.Pos.Services.Contracts
{
    public interface ISyncService
    {
        bool SyncOrders(DateTime? from, DateTime? to, Guid? OrganizationalUnitId, Guid? TenantId);

        object Data(string data, int page, int pageSize);

        bool SyncAllProducts();
    }
}
