using Microsoft.AspNetCore.Identity;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Dralaza.Pos.Data.Repositories
{
    public class SeedRepository : ISeedRepository
    {

        private readonly RoleManager<Role> _roleManager;

        public SeedRepository(RoleManager<Role> roleManager)
        {
            _roleManager = roleManager;

        }

        public async Task Init()
        {
            if (_roleManager.Roles.Any())
            {
                return;
            }

            var role = new Role { Id = Guid.NewGuid(), Name = "Administrator" };
            await _roleManager.CreateAsync(role);
            await _roleManager.AddClaimAsync(role, new System.Security.Claims.Claim("pos/permission", Entities.ApplicationClaims.AreaAccessLevel("users", "delete")));

        }
    }
}
