/*
 * Repository for banks; it only passes the database context to the generic repository base.
 */
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories;

public class BankRepository : GenericRepository<Bank>, IBankRepository
{
    public BankRepository(PosDbContext context)
        : base(context)
    {
    }
}
