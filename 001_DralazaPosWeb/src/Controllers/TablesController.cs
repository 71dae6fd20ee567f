/*
 * Serves the tables of one table plan over HTTP, converting service entities to TableModel through
 * TableMapper and the injected AutoMapper instance. Create and update first validate the model.
 * When the POS config turns integration on, they also resolve a SpotId from the model's
 * IdentifierCode through an external API client before saving. Status, fetch and timer endpoints
 * pass their arguments straight to the service. Per-action policies such as tables.read,
 * tables.write and tables.delete narrow the class-wide Authorize requirement.
 */
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Helpers;
using Dralaza.Pos.Services.Contracts;
using Dralaza.Pos.Web.Models;
using Dralaza.Pos.Web.Models.Mappers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dralaza.Pos.Web.Controllers
{
    /// <summary>
    /// Actions that declare a tablePlanId parameter take it from this prefix; actions that take
    /// only a table id ignore it.
    /// </summary>
    [Route("api/table/plans/{tablePlanId}/tables")]
    [Authorize]
    public class TablesController : Controller
    {
        private readonly ITableService _service;
        private readonly IMapper _mapper;
        /// <summary>
        /// Supplies the integration flag plus the key, secret and URL used to build the external
        /// API client in Create and Update.
        /// </summary>
        private readonly PosConfig _posConfig;

        public TablesController(
            IMapper mapper,
            ITableService service,
            PosConfig posConfig)
        {
            _mapper = mapper;
            _service = service;
            _posConfig = posConfig;
        }

        [HttpGet]
        [Authorize(Policy = "tables.read")]
        public IEnumerable<TableModel> Search([FromRoute] Guid tablePlanId)
        {
            var tables = _service.Search(tablePlanId);
            var model = TableMapper.Map(tables, _mapper);

            return model;
        }

        [HttpGet("status")]
        [Authorize(Policy = "tables.read")]
        public IEnumerable<TableModel> SearchBusyTables([FromRoute] Guid tablePlanId)
        {
            var tables = _service.SearchBusyTables(tablePlanId);
            var model = TableMapper.Map(tables, _mapper);

            return model;
        }

        /// <summary>
        /// The leading slash makes this template absolute, so the class prefix is not applied and
        /// the path is just the table id; the lookup uses only tableId.
        /// </summary>
        [HttpGet("/{tableId}")]
        [Authorize(Policy = "tables.read")]
        public IEnumerable<TableModel> SearchTable([FromRoute] Guid tablePlanId, [FromRoute] Guid tableId)
        {
            var tables = _service.SearchTable(tableId);
            var model = TableMapper.Map(tables, _mapper);

            return model;
        }

        [HttpGet("status/{tableId}")]
        [Authorize(Policy = "tables.read")]
        public TableModel SearchBusyTable([FromRoute] Guid tableId)
        {
            // Passing false selects the non-mobile lookup; SearchBusyTableMobile below is the same
            // call with true.
            var table = _service.SearchBusyTable(tableId, false);
            var model = TableMapper.Map(table, _mapper);

            return model;
        }

        [HttpGet("status/mobile/{tableId}")]
        [Authorize(Policy = "tables.read")]
        public TableModel SearchBusyTableMobile([FromRoute] Guid tableId)
        {
            var table = _service.SearchBusyTable(tableId, true);
            var model = TableMapper.Map(table, _mapper);

            return model;
        }

        [HttpGet("{id}")]
        [Authorize(Policy = "tables.read")]
        public TableModel Details([FromRoute] Guid id)
        {
            // FirstOrDefault yields null when no table matches, and that null is handed to
            // TableMapper.Map as is.
            var table = _service.SearchTable(id).FirstOrDefault();
            var model = TableMapper.Map(table, _mapper);

            return model;
        }

        [HttpPost]
        [Authorize(Policy = "tables.write")]
        public TableModel Create([FromBody] TableModel model)
        {
            // IsValid runs before any external call or save; nothing here reads a result from it,
            // so it can only halt the request by throwing.
            model.IsValid();

            // The lookup runs only when integration is enabled and IdentifierCode has
            // non-whitespace text; otherwise SpotId keeps whatever the client sent.
            if (_posConfig.pIntegrated && !string.IsNullOrWhiteSpace(model.IdentifierCode))
            {
                // The client comes from Instance with the configured key, secret and URL, and
                // getSpotInfo turns the identifier code into the SpotId stored on the model.
                model.SpotId = PayseraAPI.Instance(_posConfig.pKey, _posConfig.pSec, _posConfig.pURL).getSpotInfo(model.IdentifierCode);
            }

            // The model becomes an entity through the TableMapper overload that needs no
            // AutoMapper, is saved, and the stored entity is mapped back for the response.
            var table = _service.Create(TableMapper.Map(model));
            var result = TableMapper.Map(table, _mapper);
            return result;
        }

        [HttpGet("createMany/{tablesToBeCreated}")]
        public IEnumerable<TableModel> CreateMany([FromRoute] int tablesToBeCreated, Guid tablePlanId)
        {
            var result = _service.CreateMany(tablesToBeCreated, tablePlanId);

            return TableMapper.Map(result, _mapper);
        }

        [HttpPut("{id}")]
        [Authorize(Policy = "tables.write")]
        public TableModel Update([FromRoute] Guid id, [FromBody] TableModel model)
        {
            model.IsValid();

            // Same SpotId resolution as Create, so the IdentifierCode is looked up again on every
            // update.
            if (_posConfig.pIntegrated && !string.IsNullOrWhiteSpace(model.IdentifierCode))
            {
                model.SpotId = PayseraAPI.Instance(_posConfig.pKey, _posConfig.pSec, _posConfig.pURL).getSpotInfo(model.IdentifierCode);
            }

            // The route id, not any id in the body, tells the service which table to update.
            var table = _service.Update(id, TableMapper.Map(model));
            var result = TableMapper.Map(table, _mapper);
            return result;
        }

        [HttpDelete("{id}")]
        [Authorize(Policy = "tables.delete")]
        public void Delete([FromRoute] Guid id)
        {
            _service.Delete(id);
        }

        [HttpPut("{id}/activate")]
        [Authorize(Policy = "tables.write")]
        public TableModel Activate([FromRoute] Guid id)
        {
            var table = _service.Activate(id);
            var result = TableMapper.Map(table, _mapper);
            return result;
        }

        [HttpPut("{id}/deactivate")]
        [Authorize(Policy = "tables.write")]
        public TableModel Deactivate([FromRoute] Guid id)
        {
            var table = _service.Deactivate(id);
            var result = TableMapper.Map(table, _mapper);
            return result;
        }

        [HttpGet("{id}/fetch")]
        public List<TableFetchModel> FetchTables(Guid tablePlanId, Guid id)
        {
            return _service.FetchTables(tablePlanId, id);
        }

        /// <summary>
        /// The three fetch routes differ by trailing segments. The shortest passes only the plan
        /// and id, this one adds employee, ordering and filter, and the next adds isAdmin. All
        /// three return the service's TableFetchModel list without mapping.
        /// </summary>
        [HttpGet("{id}/fetch/{employeeId}/{orderbystatus}/{filter}")]
        public List<TableFetchModel> FetchTables(Guid tablePlanId, Guid id, Guid employeeId, bool orderbystatus, int filter)
        {
            return _service.FetchTables(tablePlanId, id, employeeId, orderbystatus, filter);
        }

		[HttpGet("{id}/fetch/{employeeId}/{orderbystatus}/{filter}/{isAdmin}")]
		public List<TableFetchModel> FetchTablesPos(Guid tablePlanId, Guid id, Guid employeeId, bool orderbystatus, int filter, bool isAdmin)
		{
			return _service.FetchTables(tablePlanId, id, employeeId, orderbystatus, filter, isAdmin);
		}

		/// <summary>
		/// employeeId is nullable, but it is a required segment in this template, so a request must
		/// still supply it.
		/// </summary>
		[HttpGet("{id}/changeStatus/{status}/{employeeId}")]
        public void ChangeTableStatus(Guid id, int status, Guid? employeeId)
        {
            _service.ChangeTableStatus(id, status, employeeId);
        }

        [HttpGet("details/{id}")]
        [Authorize(Policy = "tables.read")]
        public Table TableDetails([FromRoute] Guid id)
        {
            return _service.Details(id);
        }

        /// <summary>
        /// Unlike the other table actions, this one is gated by the tableplans.read policy; the
        /// nullable employeeClockTimeId is passed through as is.
        /// </summary>
        [HttpGet("service/{tableId}/{employeeId}/{deviceId}/{employeeClockTimeId}")]
        [Authorize(Policy = "tableplans.read")]
        public object OpenTableProductTimer(Guid tableId, Guid employeeId, string deviceId, Guid? employeeClockTimeId)
        {
            return _service.OpenTableProductTimer(tableId, employeeId, deviceId, employeeClockTimeId);
        }
    }
}
