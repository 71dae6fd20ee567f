/*
 * Repository for FiscalPrinterType entities, using only the generic create, read, update and
 * delete operations.
 */
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories;

public class FiscalPrinterTypeRepository : GenericRepository<FiscalPrinterType>, IFiscalPrinterTypeRepository{
	public FiscalPrinterTypeRepository(PosDbContext context) : base(context){}
}
