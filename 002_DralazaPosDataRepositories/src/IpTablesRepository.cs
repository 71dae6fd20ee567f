/*
 * Repository for IpTable entities, using only the generic data operations.
 */
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories;

public class IpTablesRepository : GenericRepository<IpTable>, IIpTablesRepository{
	public IpTablesRepository(PosDbContext context) : base(context){}
}
