using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
	/// <summary>
	/// Waiter expenses.
	/// </summary>
	public interface IWaiterExpenseRepository : IGenericRepository<WaiterExpense>
	{
	}
}
