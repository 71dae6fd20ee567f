/*
 * Repository for Maker entities, using only the generic data operations.
 */
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories;

public class MakerRepository : GenericRepository<Maker>, IMakerRepository{
	public MakerRepository(PosDbContext context) : base(context){}
}
