/*
 * Gives category-to-printer links the inherited generic data access, adding no members of its own.
 */
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories;

public class ProductCategoryPrinterRepository : GenericRepository<ProductCategoryPrinter>,
    IProductCategoryPrinterRepository
{
    public ProductCategoryPrinterRepository(PosDbContext context) : base(context)
    {
    }
}
