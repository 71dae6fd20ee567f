/*
 * Exposes table transfer operations under api/table/transfer/confirm as thin HTTP actions. Each
 * action passes its route or body values unchanged to the injected transfer service and returns
 * what the service gives back. Listing, single and bulk creation, logging, approval and deletion
 * all go through that one service.
 */
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Services.Contracts;
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Web.Controllers
{
	[Route("api/table/transfer/confirm")]
	[Authorize]
	public class TableTransferController : Controller
	{
		private readonly IMapper _mapper;
		private readonly ITableTransferService _service;

		public TableTransferController(IMapper mapper, ITableTransferService service)
		{
			_mapper = mapper;
			_service = service;
		}

		[HttpGet("{employeeId}")]
		public IEnumerable<TableTransfer> Search([FromRoute] Guid employeeId)
		{
			return _service.Search(employeeId);
		}

		[HttpPost("bulk")]
		public object Create([FromBody] List<TableTransfer> tableTransfers)
		{
			return _service.CreateBulk(tableTransfers);
		}

		[HttpPost("bulk/{employeeId}/{clId}")]
		public object TransferAllActive(Guid employeeId, Guid clId)
		{
			return _service.TransferAllActive(employeeId, clId);
		}

		[HttpPost("log")]
		public object CreateTransferLog([FromBody] TableTransfer tableTransfer)
		{
			return _service.CreateTransferLog(tableTransfer);
		}

		/// <summary>
		/// Despite its method name, this action takes one transfer posted to the bare route and
		/// calls the service's single-item Create; lists go to the bulk route above.
		/// </summary>
		[HttpPost]
		public TableTransfer CreateBulk([FromBody] TableTransfer tableTransfer)
		{
			return _service.Create(tableTransfer);
		}

		/// <summary>
		/// Only id is marked FromRoute, but filter, clId and deviceId are also template segments,
		/// so they are bound from the path as well.
		/// </summary>
		[HttpPut("{id}/{filter}/{clId}/{deviceId}")]
		public TableTransfer ApproveTransfer([FromRoute] Guid id, int filter, Guid clId, string deviceId)
		{
			return _service.ApproveTransfer(id, filter, clId, deviceId);
		}

		[HttpPut("approve/bulk/{employeeId}/{filter}/{clId}/{deviceId}")]
		public object ApproveTransferBulk(Guid employeeId, int filter, Guid clId, string deviceId)
		{
			return _service.ApproveTransferBulk(employeeId, filter, clId, deviceId);
		}

		[HttpDelete("{id}")]
		public void Delete([FromRoute] Guid id)
		{
			_service.Delete(id);
		}
	}
}
