/*
 * Manages user-to-role assignments over HTTP, converting between UserRoleModel and the UserRole
 * entity with AutoMapper around each awaited service call. Create and update are checked by
 * ValidateModel and require the userroles.write policy, while delete requires userroles.delete.
 * The two reads need only an authenticated user.
 */
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Dralaza.Pos.Services.Contracts;
using Dralaza.Pos.Web.Models;
using Dralaza.Pos.Web.Validation;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Dralaza.Pos.Web.Controllers
{
	[Route("api/user/roles")]
	[Authorize]
	public class UserRolesController : Controller
	{
		private readonly IMapper _mapper;
		private readonly IUserRoleService _service;

		public UserRolesController(IMapper mapper, IUserRoleService service)
		{
			_mapper = mapper;
			_service = service;
		}

		[HttpGet("{userId}")]
		public async Task<IEnumerable<UserRoleModel>> Search([FromRoute] Guid userId)
		{
			return _mapper.Map<IEnumerable<UserRoleModel>>(await _service.Search(userId));
		}

		/// <summary>
		/// Returns the number the service reports for the given role id, with no mapping.
		/// </summary>
		[HttpGet("count/{roleId}")]
		public async Task<int> SearchByRoleId([FromRoute] Guid roleId)
		{
			return await _service.SearchByRoleId(roleId);
		}

		[HttpPost]
		[ValidateModel]
		[Authorize(Policy = "userroles.write")]
		public async Task<UserRoleModel> Create([FromBody] UserRoleModel model)
		{
			return _mapper.Map<UserRoleModel>(await _service.Create(_mapper.Map<Entities.UserRole>(model)));
		}

		[HttpPut("{id}")]
		[ValidateModel]
		[Authorize(Policy = "userroles.write")]
		public async Task<UserRoleModel> Update([FromBody] UserRoleModel model)
		{
			return _mapper.Map<UserRoleModel>(await _service.Update(_mapper.Map<Entities.UserRole>(model)));
		}


		/// <summary>
		/// Deletion is keyed by the user id in the route, not by an assignment id.
		/// </summary>
		[HttpDelete("{userId}")]
		[Authorize(Policy = "userroles.delete")]
		public async Task Delete([FromRoute] Guid userId)
		{
			await _service.Delete(userId);
		}
	}
}
