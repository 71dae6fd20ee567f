/*
 * Repository for EmployeeReport entities, using only the shared generic create, read, update and
 * delete operations.
 */
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities.Reports;

namespace Dralaza.Pos.Data.Repositories;

public class EmployeeReportRepository : GenericRepository<EmployeeReport>, IEmployeeReportRepository{
	public EmployeeReportRepository(PosDbContext context) : base(context){}
}
