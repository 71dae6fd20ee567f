/*
 * GeneralPrinter repository that can also empty its whole table.
 */
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories;

public class GeneralPrinterRepository : GenericRepository<GeneralPrinter>, IGeneralPrinterRepository{
	public GeneralPrinterRepository(PosDbContext context) : base(context){}

    public bool DeleteAll()
    {
		// Loads every row before removing it; returns false when the table was already empty.
		Context.GeneralPrinters.RemoveRange(Context.GeneralPrinters.ToList());
		return Context.SaveChanges() > 0;
    }
}
