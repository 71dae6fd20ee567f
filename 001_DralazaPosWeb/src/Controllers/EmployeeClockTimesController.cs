/*
 * Serves employee clock-in and clock-out records and passes each request to
 * IEmployeeClockTimeService. For Create and clock-out, the posted model is checked with
 * IsValid(false), mapped to an EmployeeClockTime entity with AutoMapper and handed to the service,
 * and the entity that comes back is mapped to EmployeeClockTimeModel. Search and the PIN lookup
 * return the service's EmployeeClocktimeModel as is, with no mapping. Only the read endpoints
 * carry the employeeclocktimes.read policy; clock-out and both print actions need just a signed-in
 * user.
 */
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Utils;
using Dralaza.Pos.Services.Contracts;
using System;
using System.Collections.Generic;
using Dralaza.Pos.Web.Models;

namespace Dralaza.Pos.Web.Controllers
{
	[Route("api/employee/clocktimes")]
	public class EmployeeClockTimesController : Controller
	{
		private readonly IMapper _mapper;
		private readonly IEmployeeClockTimeService _service;

		public EmployeeClockTimesController(IMapper mapper, IEmployeeClockTimeService service)
		{
			_mapper = mapper;
			_service = service;
		}

		[HttpGet]
		[Authorize(Policy = "employeeclocktimes.read")]
		public List<EmployeeClocktimeModel> Search()
		{
			return _service.Search();
		}

		/// <summary>
		/// Has no Authorize attribute, unlike the other read endpoints.
		/// </summary>
		[HttpGet("employeeClocktime/{pin}")]
		public EmployeeClocktimeModel EmployeeClocktime([FromRoute] string pin)
		{
			return _service.EmployeeClocktime(pin);
		}

		[HttpGet("employeeClocktimeByClId/{clockinId}")]
		[Authorize(Policy = "employeeclocktimes.read")]
		public EmployeeClocktimeModel GetClocktimeByClId([FromRoute] Guid clockinId)
		{
			return _service.GetClocktimeByClId(clockinId);
		}
		

		[HttpGet("{id}")]
		[Authorize(Policy = "employeeclocktimes.read")]
		public EmployeeClockTimeModel Details([FromRoute]Guid id)
		{
			return _mapper.Map<EmployeeClockTimeModel>(_service.Details(id));
		}

		[HttpPost]
		public EmployeeClockTimeModel Create([FromBody]EmployeeClockTimeModel model)
		{
			model.IsValid(false);
			// The PIN is not part of the mapped entity, so it is passed to the service as a
			// separate argument.
			return _mapper.Map<EmployeeClockTimeModel>(_service.Create(_mapper.Map<EmployeeClockTime>(model.IsValid(false)), model.Pin));
		}


		[HttpPost("clockout/{closeFilter}")]
		[Authorize]
		public EmployeeClockTimeModel EmployeeClockOut([FromBody]EmployeeClockTimeModel model, [FromRoute] int closeFilter)
		{
			model.IsValid(false);
			// The service receives the closeFilter route value unchanged.
			return _mapper.Map<EmployeeClockTimeModel>(_service.EmployeeClockout(_mapper.Map<EmployeeClockTime>(model.IsValid(false)), closeFilter));
		}

		[HttpPost("print")]
		[Authorize]
		public void PrintEmployeeInfo([FromBody] EmployeeClockTime model)
		{
			_service.PrintEmployeeInfo(model);
		}

		/// <summary>
		/// The date comes from the route, so it must be in a form that model binding can parse as a
		/// DateTime.
		/// </summary>
		[HttpGet("print/total/{fromDate}")]
		[Authorize]
		public void PrintTotalInfo([FromRoute] DateTime fromDate)
		{
			_service.PrintTotalInfo(fromDate);
		}
	}
}
