/*
 * Client repository contract adding GetAllClients, which returns an untyped dynamic result.
 */
using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
    public interface IClientRepository : IGenericRepository<Client>
    {
        dynamic GetAllClients();
    }
}
