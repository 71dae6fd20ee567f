/*
 * Converts dining tables between entity and web model in both directions, copying the TableX,
 * TableY, Width, Height, Icon and Letter fields, the Active, Status and Deleted state, and the
 * ActiveTotal and LastDayTotal totals field for field. Only entity-to-model uses the injected
 * AutoMapper instance, to attach the employee when present. Model-to-entity copies the same scalar
 * set without the employee object and rejects a null model.
 */
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;

namespace Dralaza.Pos.Web.Models.Mappers
{
    public class TableMapper
    {
        /// <summary>
        /// ToList maps eagerly. A null sequence throws ArgumentNullException from Select, and a
        /// null element throws NullReferenceException in the single-item overload.
        /// </summary>
        public static IEnumerable<TableModel> Map(IEnumerable<Table> table, IMapper mapper) =>
            table.Select(e => Map(e, mapper)).ToList();

        public static IEnumerable<Table> Map(IEnumerable<TableModel> models) => models.Select(Map).ToList();

        public static TableModel Map(Table table, IMapper mapper)
        {
            var model = new TableModel
            {
                Id = table.Id,
                Name = table.Name,
                Number = table.Number,
                People = table.People,
                TableX = table.TableX,
                TableY = table.TableY,
                ActiveTotal = table.ActiveTotal,
                LastDayTotal = table.LastDayTotal,
                Width = table.Width,
                Height = table.Height,
                Active = table.Active,
                TablePlanId = table.TablePlanId,
                Status = table.Status,
                Deleted = table.Deleted,
                EmployeeId = table.EmployeeId,
                Letter = table.Letter,
                ProductId = table.ProductId,
                Icon = table.Icon,
                IdentifierCode = table.IdentifierCode,
                SpotId = table.SpotId,
            };
            
            // When the entity has no employee, Employee stays at its TableModel starting value,
            // while EmployeeId was copied above either way.
            if (table.Employee != null) model.Employee = mapper.Map<EmployeeModel>(table.Employee);
            
            return model;
        }

        /// <summary>
        /// ActiveTotal and LastDayTotal flow back from the model unchanged, so whatever totals the
        /// model holds end up on the entity; Employee is not rebuilt, only EmployeeId.
        /// </summary>
        public static Table Map(TableModel model)
        {
            if (model == null) throw new DralazaPosBadRequestException("Model could not be deserialized");
            var table = new Table
            {
                Id = model.Id,
                Name = model.Name,
                Number = model.Number,
                People = model.People,
                TableX = model.TableX,
                ActiveTotal = model.ActiveTotal,
                LastDayTotal = model.LastDayTotal,
                TableY = model.TableY,
                Width = model.Width,
                Height = model.Height,
                Active = model.Active,
                TablePlanId = model.TablePlanId,
                Status = model.Status,
                Deleted = model.Deleted,
                EmployeeId = model.EmployeeId,
                Letter = model.Letter,
                ProductId = model.ProductId,
                Icon = model.Icon,
                IdentifierCode = model.IdentifierCode,
                SpotId = model.SpotId,
            };
            return table;
        }
    }
}
