/*
 * Repository for Language entities, using only the generic data operations.
 */
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories;

public class LanguageRepository : GenericRepository<Language>, ILanguageRepository{
	public LanguageRepository(PosDbContext context) : base(context){}
}
