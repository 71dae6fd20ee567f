/*
 * Declares one VAT-specific operation on products for a given VAT id.
 */
using Dralaza.Pos.Entities;
using System;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
	public interface IVatRepository : IGenericRepository<Vat>
	{
		bool UpdateProductWithVat(Guid vatId);
	}
}
