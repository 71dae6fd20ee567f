using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
	/// <summary>
	/// Vendors.
	/// </summary>
	public interface IVendorRepository : IGenericRepository<Vendor>
	{
	}
}
