using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
	/// <summary>
	/// Vouchers.
	/// </summary>
	public interface IVoucherRepository : IGenericRepository<Voucher>
	{
	}
}
