using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
	/// <summary>
	/// Languages.
	/// </summary>
	public interface ILanguageRepository : IGenericRepository<Language>
	{
	}
}
