/*
 * Repository for ProductSalesReport records that adds nothing of its own and relies entirely on
 * GenericRepository for data access.
 */
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Entities.Reports;

namespace Dralaza.Pos.Data.Repositories
{
    public class ProductSalesReportRepository : GenericRepository<ProductSalesReport>, IProductSalesReportRepository
    {
        public ProductSalesReportRepository(PosDbContext context) : base(context)
        {
        }
    }
}
