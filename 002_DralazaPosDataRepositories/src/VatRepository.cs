/*
 * A VAT repository that adds one bulk operation pointing products at a single VAT rate.
 */
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories
{
    public class VatRepository : GenericRepository<Vat>, IVatRepository
    {
        public VatRepository(PosDbContext context) : base(context)
        {
           
        }

        /// <summary>
        /// Sets VatId on every row of Products because there is no WHERE clause. It returns false
        /// only when no row was changed, for example on an empty table.
        /// </summary>
        public bool UpdateProductWithVat(System.Guid vatId)
        {
            var res = Context.Database.ExecuteSqlRaw(@"update ""Products"" set ""VatId"" = {0}", vatId);
            return res > 0;
        }

    }
}
