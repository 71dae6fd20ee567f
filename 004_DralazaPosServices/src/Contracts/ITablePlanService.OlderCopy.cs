/*
 * Declares table plan operations: a listing that returns summary models rather than entities,
 * Guid-keyed detail, create, update and delete, plus activation toggles.
 */
using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Services.Contracts
{
    public interface ITablePlanService
    {
        List<TablePlansModel> Search();

        TablePlan Details(Guid id);

        TablePlan Create(TablePlan tablePlan);

        TablePlan Update(Guid id, TablePlan tablePlan);

        void Delete(Guid id);

        TablePlan Activate(Guid id);

        TablePlan Deactivate(Guid id);
    }
}
