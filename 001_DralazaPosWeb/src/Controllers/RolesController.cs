/*
 * Serves role listings and single-role lookups under api/roles, awaiting IRoleService and mapping
 * the returned entities to RoleModel through AutoMapper before they are serialized.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Services.Contracts;
using Dralaza.Pos.Web.Models;

namespace Dralaza.Pos.Web.Controllers;

[Route("api/roles")]
[Authorize]
public class RolesController : Controller
{
    private readonly IMapper _mapper;
    private readonly IRoleService _service;

    public RolesController(IMapper mapper, IRoleService service)
    {
        _mapper = mapper;
        _service = service;
    }

    [HttpGet]
    [Authorize(Policy = "roles.read")]
    public async Task<IEnumerable<RoleModel>> Search()
    {
        var roles = await _service.Search();
        return _mapper.Map<IEnumerable<RoleModel>>(roles);
    }

    /// <summary>
    /// Unlike Search, this action has no roles.read policy, so any authenticated caller passes.
    /// </summary>
    [HttpGet("{id}")]
    public async Task<RoleModel> Details([FromRoute] Guid id)
    {
        var role = await _service.Details(id);
        return _mapper.Map<RoleModel>(role);
    }
}
