/*
 * Manages table plans on a plan repository and cascades plan deletion to the plan's tables through
 * the table service. Create and Update assign ids or merge changed fields, then call
 * IsValid(false) before the repository writes. Delete falls back to marking the plan deleted, then
 * removes its tables.
 */
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Services.Contracts;

namespace Dralaza.Pos.Services
{
    public class TablePlanService : ITablePlanService
    {
        private readonly ITablePlanRepository _repository;

        private readonly ITableService _tableService;

        public TablePlanService(ITablePlanRepository repository, ITableService tableService)
        {
            _repository = repository;

            _tableService = tableService;
        }

        public List<TablePlansModel> Search()
        {
            return _repository.GetTablePlans();
        }

        public TablePlan Details(Guid id)
        {
            return _repository.Details(id);
        }

        public TablePlan Create(TablePlan tablePlan)
        {
            // This overwrites any caller-supplied id, so IsValid sees the new one.
            tablePlan.Id = Guid.NewGuid();

            tablePlan.IsValid(false);

            return _repository.Create(tablePlan);
        }

        public TablePlan Update(Guid id, TablePlan tablePlan)
        {
            var entity = Details(id);

            bool isUpdated = false;

            if (entity.Name != tablePlan.Name)
            {
                entity.Name = tablePlan.Name;

                isUpdated = true;
            }

            if (entity.AutoOrder != tablePlan.AutoOrder)
            {
                entity.AutoOrder = tablePlan.AutoOrder;

                isUpdated = true;
            }

            if (entity.DefaultPlan != tablePlan.DefaultPlan)
            {
                entity.DefaultPlan = tablePlan.DefaultPlan;

                isUpdated = true;
            }

            if (entity.Active != tablePlan.Active)
            {
                entity.Active = tablePlan.Active;

                isUpdated = true;
            }

            // Deleted is copied only when the incoming value is true, and it counts as a change
            // without any comparison, so Update can set the flag but never clear it: a stored true
            // with an incoming false stays true.
            if (tablePlan.Deleted)
            {
                entity.Deleted = tablePlan.Deleted;

                isUpdated = true;
            }

            if (entity.Order != tablePlan.Order)
            {
                entity.Order = tablePlan.Order;

                isUpdated = true;
            }

            if (isUpdated)
            {
                // IsValid runs only when some field changed, and it runs on the merged entity
                // rather than the incoming one.
                entity.IsValid(false);

                _repository.Update(entity);
            }

            return entity;
        }

        public void Delete(Guid id)
        {
            IEnumerable<Table> tables;
            try
            {
                // Any exception from the hard delete selects the soft-delete path.
                _repository.Delete(id);
            }
            catch
            {
                // Ako maticni plan za stolove nije moguce obrisati trajno onda cu ga samo marirati za brisanje.
                var tablePlan = Details(id);

                tablePlan.Deleted = true;

                // Because Update saves whenever the incoming Deleted is true, this write happens
                // even if Details returns the same instance the flag was set on.
                Update(id, tablePlan);
            }


            // Brisem sve stolove koji su vezani za obrisani plan stolova.
            tables = _tableService.GetAllTablePLanTables(id);

            // This loop runs after either delete path, one table at a time; if the soft-delete
            // path throws, the exception escapes before any table is removed.
            foreach (var table in tables)
            {
                _tableService.Delete(table.Id);
            }
        }

        public TablePlan Activate(Guid id)
        {
            return _repository.Activate(id);
        }

        public TablePlan Deactivate(Guid id)
        {
            return _repository.Deactivate(id);
        }
    }
}
