/*
 * Declares table plan operations with nullable annotations enabled: a summary-model listing,
 * Guid-keyed detail, create, update and delete, and activate and deactivate calls that each return
 * the affected plan.
 */
using System;
using System.Collections.Generic;
using Dralaza.Pos.Entities;

#nullable enable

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
