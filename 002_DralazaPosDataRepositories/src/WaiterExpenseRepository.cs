/*
 * Waiter expense repository that adds nothing to the generic operations and is built on the shared
 * PosDbContext.
 */
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories
{
    public class WaiterExpenseRepository : GenericRepository<WaiterExpense>, IWaiterExpenseRepository
    {
        public WaiterExpenseRepository(PosDbContext context) : base(context)
        {
        }
    }
}
