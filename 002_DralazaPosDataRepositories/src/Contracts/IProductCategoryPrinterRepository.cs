using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
	/// <summary>
	/// Printers of product categories.
	/// </summary>
	public interface IProductCategoryPrinterRepository : IGenericRepository<ProductCategoryPrinter>
	{
	}
}
