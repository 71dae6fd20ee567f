using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
	/// <summary>
	/// Delivery clients.
	/// </summary>
	public interface IDeliveryClientRepository : IGenericRepository<DeliveryClient>
	{
	}
}
