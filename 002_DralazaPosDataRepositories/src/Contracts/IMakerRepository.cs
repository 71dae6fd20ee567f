using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
	/// <summary>
	/// Makers.
	/// </summary>
	public interface IMakerRepository : IGenericRepository<Maker>
	{
	}
}
