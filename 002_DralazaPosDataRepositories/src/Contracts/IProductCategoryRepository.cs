/*
 * Product category contract built on the activatable repository, adding removal of printer,
 * display, voucher and happy-hour links. The voucher and happy-hour removals also take the
 * category, and each removal reports a bool.
 */
using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
    public interface IProductCategoryRepository : IActivatableGenericRepository<ProductCategory>
    {
        bool RemovePrinters(List<Guid> ids);
        bool RemoveDisplays(Guid productCategoryId, string DeviceId, List<ProductCategoryDisplay> productCategoryDisplays);
        bool RemoveVouchers(List<Guid> ids, ProductCategory category);
        bool RemoveHappyHour(List<Guid> ids, ProductCategory category);
    }
}
