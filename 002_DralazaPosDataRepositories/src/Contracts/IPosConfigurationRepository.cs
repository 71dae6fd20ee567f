/*
 * Adds reading the stored licence subscriptions and saving a licence, with success reported as a
 * bool.
 */
using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
    public interface IPosConfigurationRepository : IGenericRepository<PosConfiguration>
    {
        IEnumerable<LicenceInfo> GetSubscriptions();
        bool SaveLicense(LicenceInfo license);
    }
}
