/*
 * Repository for delivery clients, inheriting all its data access from the generic repository
 * base.
 */
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories;

public class DeliveryClientRepository : GenericRepository<DeliveryClient>, IDeliveryClientRepository
{
    public DeliveryClientRepository(PosDbContext context)
        : base(context)
    {
    }
}
