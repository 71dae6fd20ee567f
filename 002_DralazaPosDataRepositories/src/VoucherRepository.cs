/*
 * Voucher repository that adds nothing to the generic operations and is built on the shared
 * PosDbContext.
 */
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories
{
    public class VoucherRepository : GenericRepository<Voucher>, IVoucherRepository
    {
        public VoucherRepository(PosDbContext context) : base(context)
        {
        }
    }
}
