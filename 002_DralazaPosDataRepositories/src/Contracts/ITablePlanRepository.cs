/*
 * Adds a table plan model listing to the activatable and generic repository members.
 */
using Dralaza.Pos.Entities;
using System.Collections.Generic;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
    public interface ITablePlanRepository : IActivatableGenericRepository<TablePlan>, IGenericRepository<TablePlan>
    {
        List<TablePlansModel> GetTablePlans();
    }
}
