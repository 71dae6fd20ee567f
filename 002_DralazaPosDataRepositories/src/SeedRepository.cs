/*
 * Seeds the role store with one administrator role on first start. The role gets a
 * "pos/permission" claim for each guarded area at the "delete" level built by
 * ApplicationClaims.AreaAccessLevel.
 */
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

        /// <summary>The first user's role; the mobile reports admit it by this name.</summary>
        public const string AdminRole = "Admin";

        /// <summary>Every area the policies guard; the admin holds the highest level of each.</summary>
        private static readonly string[] AdminAreas =
        {
            "users", "userroles", "roles", "employeeclocktimes", "menus", "menuitems", "payments", "products",
            "productaddons", "productcategories", "productitems", "productunits", "salesorders", "salesorderitems",
            "stockchanges", "stockchangeitems", "stocks", "stockreports", "tableplans", "tables", "vats",
            "vendors", "vendorpurchases", "vendorpurchaseitems", "posconfiguration"
        };

        private readonly RoleManager<Role> _roleManager;

        public SeedRepository(RoleManager<Role> roleManager)
        {
            _roleManager = roleManager;

        }

        public async Task Init()
        {
            // Seeding is skipped once any role exists, so repeated calls add nothing, even if the
            // Admin role itself is gone.
            if (_roleManager.Roles.Any())
            {
                return;
            }

            var role = new Role { Id = Guid.NewGuid(), Name = AdminRole };
            await _roleManager.CreateAsync(role);
            // Claims are added one at a time, in AdminAreas order, after the role is created.
            foreach (var area in AdminAreas)
                await _roleManager.AddClaimAsync(role, new System.Security.Claims.Claim("pos/permission", Entities.ApplicationClaims.AreaAccessLevel(area, "delete")));

        }
    }
}
