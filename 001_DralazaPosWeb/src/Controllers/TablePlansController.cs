/*
 * Manages table plans through the table plan service, each endpoint guarded by a tableplans read,
 * write or delete policy. Incoming models are validated, mapped to TablePlan entities with
 * AutoMapper and handed to the service; the entities it returns are mapped back to TablePlanModel.
 */
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Services;
using Dralaza.Pos.Services.Contracts;
using Dralaza.Pos.Web.Models;
using System;
using System.Collections.Generic;
using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Web.Controllers
{
	[Route("api/table/plans")]
	[Authorize]
	public class TablePlansController : Controller
	{
		private readonly ITablePlanService _service;
		private readonly IMapper _mapper;

		public TablePlansController(IMapper mapper, ITablePlanService service)
		{
			_mapper = mapper;
			_service = service;

		}

		/// <summary>
		/// Returns the service's TablePlansModel list directly, without the AutoMapper step the
		/// other endpoints use.
		/// </summary>
		[HttpGet]
		[Authorize(Policy = "tableplans.read")]
		public List<TablePlansModel> Search()
		{
			return _service.Search();
		}

		[HttpGet("{id}")]
		[Authorize(Policy = "tableplans.read")]
		public TablePlanModel Details([FromRoute] Guid id)
		{
			return _mapper.Map<TablePlanModel>(_service.Details(id));
		}


		[HttpPost]
		[Authorize(Policy = "tableplans.write")]
		public TablePlanModel Create([FromBody] TablePlanModel model)
		{
			model.IsValid(false);

			Entities.TablePlan tableplan = _mapper.Map<Entities.TablePlan>(model);

			return _mapper.Map<TablePlanModel>(_service.Create(tableplan));
		}


		[HttpPut("{id}")]
		[Authorize(Policy = "tableplans.write")]
		public TablePlanModel Update([FromRoute] Guid id, [FromBody] TablePlanModel model)
		{
			model.IsValid(false);

			Entities.TablePlan tableplan = _mapper.Map<Entities.TablePlan>(model);

			return _mapper.Map<TablePlanModel>(_service.Update(id, tableplan));
		}


		[HttpDelete("{id}")]
		[Authorize(Policy = "tableplans.delete")]
		public void Delete([FromRoute] Guid id)
		{
			_service.Delete(id);
		}


		/// <summary>
		/// Activate and Deactivate take no body; the route id alone selects the plan, and the
		/// changed entity comes back mapped to a model.
		/// </summary>
		[HttpPut("{id}/activate")]
		[Authorize(Policy = "tableplans.write")]
		public TablePlanModel Activate([FromRoute] Guid id)
		{
			return _mapper.Map<TablePlanModel>(_service.Activate(id));
		}


		[HttpPut("{id}/deactivate")]
		[Authorize(Policy = "tableplans.write")]
		public TablePlanModel Deactivate([FromRoute] Guid id)
		{
			return _mapper.Map<TablePlanModel>(_service.Deactivate(id));
		}

	}
}
