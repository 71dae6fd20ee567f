/*
 * Reads the table plans not marked deleted, each with its number of tables, through a raw SQL
 * query ordered by the plan's Order column.
 */
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories;

public class TablePlanRepository : ActivatableGenericRepository<TablePlan>, ITablePlanRepository
{
    public TablePlanRepository(PosDbContext context) : base(context)
    {
    }

    public List<TablePlansModel> GetTablePlans()
    {
        // The left join keeps plans that have no tables, and for those COUNT of the table Id gives
        // 0.
        var sql = @"select TP.*, COUNT(t.""Id"") as ""CountTables"" from ""TablePlans"" as TP left join ""Tables"" as t on t.""TablePlanId"" = TP.""Id""" +
                  @"where TP.""Deleted""=false group by TP.""Id"" order by TP.""Order"" asc ";
        return Context.TablePlansModel.FromSqlRaw(sql).AsNoTracking().ToList();

    }
}
