/*
 * Lists licence records and saves a new licence after deactivating all stored ones, on top of the
 * inherited configuration access.
 */
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories;

public class PosConfigurationRepository : GenericRepository<PosConfiguration>, IPosConfigurationRepository
{
    public PosConfigurationRepository(PosDbContext context) : base(context)
    {
    }

    public IEnumerable<LicenceInfo> GetSubscriptions()
    {
        return Context.LicenceInfo;
    }

    public bool SaveLicense(LicenceInfo license)
    {
        // Runs at once, outside SaveChanges, deactivating every stored licence before the new one
        // is added with whatever Active value it carries.
        string query = $"update \"LicenceInfo\" set \"Active\"=false";
        Context.Database.ExecuteSqlRaw(query);
        Context.LicenceInfo.Add(license);
        return Context.SaveChanges() > 0;
    }
}
