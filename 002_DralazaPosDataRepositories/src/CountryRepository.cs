/*
 * Repository for countries; it adds nothing beyond passing the context to the generic base.
 */
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories;

public class CountryRepository : GenericRepository<Country>, ICountryRepository
{
    public CountryRepository(PosDbContext context)
        : base(context)
    {
    }
}
