/*
 * Repository for clients that adds one query: all clients sorted by Code, loaded at once into a
 * list returned as object.
 */
using System.Linq;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories;

public class ClientRepository : GenericRepository<Client>, IClientRepository
{
    public ClientRepository(PosDbContext context)
        : base(context)
    {
    }

    public object GetAllClients()
    {
        return Context.Clients.OrderBy(c => c.Code).ToList();
    }
}
