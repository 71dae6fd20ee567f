/*
 * Seeds fixed roles and their permission claims into the role repository, and passes role lookups
 * straight through. Search and Details await the repository and return its result unchanged.
 * CreateWarehouseRole and CreateStaffRole each load every role, look for an exact name and, only
 * when none matches, create the role with a fresh Guid and then a list of claims carrying that
 * Guid. Running the seeding methods again skips any role already present, so they can be called
 * repeatedly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Data.Repositories.Contracts;

namespace Dralaza.Pos.Services
{
    public class RoleService : Contracts.IRoleService
    {
        /// <summary>
        /// The only state the service holds; every method reads or writes roles through it.
        /// </summary>
        private readonly IRoleRepository _repository;
        /// <summary>
        /// The logger argument is accepted but not stored, so nothing here logs.
        /// </summary>
        public RoleService(IRoleRepository repository,
            ILogger<UserService> logger)
        {
            _repository = repository;
        }

        /// <summary>
        /// Returns every role the repository yields, with no filtering or paging added.
        /// </summary>
        public async Task<IEnumerable<Role>> Search()
        {
            var selected = await _repository.Search();
            return selected;
        }

        /// <summary>
        /// The result is whatever the repository returns for the id; no not-found handling happens
        /// here.
        /// </summary>
        public async Task<Role> Details(Guid id)
        {
            var selected = await _repository.Details(id);
            return selected;
        }

        public void CreateWarehouseRole()
        {
            // The Result call blocks until Search completes. The string comparison is ordinal and
            // case-sensitive against Name, so "Depoist" matches but "depoist" does not.
            // FirstOrDefault gives null when nothing matches, which is the only case that creates
            // the role.
            var exist = _repository.Search().Result.Where(e => e.Name == "Depoist").FirstOrDefault();
            if (exist == null)
            {
                // The Guid is generated here so the claims below can reference it before anything
                // is read back.
                Role role = new()
                {
                    Id = Guid.NewGuid(),
                    Name = "Depoist",
                    NormalizedName = "depoist"
                };
                // The role is created before its claims are built, because each claim's RoleId
                // points at this role.
                _repository.Create(role);

                // Claim ids are set explicitly. This set uses 100 to 111, and the staff methods
                // use 112 to 117 and 118 to 123, so the three seeded sets do not overlap.
                List<RoleClaim> roleClaims = new()
                {
                    new RoleClaim(){Id = 100, ClaimType = "pos/permission", ClaimValue="products.delete", RoleId=role.Id},
                    new RoleClaim(){Id = 101, ClaimType = "pos/permission", ClaimValue="vendors.delete", RoleId=role.Id},
                    new RoleClaim(){Id = 102, ClaimType = "pos/permission", ClaimValue="vats.delete", RoleId=role.Id},
                    new RoleClaim(){Id = 103, ClaimType = "pos/permission", ClaimValue="productunits.delete", RoleId=role.Id},
                    new RoleClaim(){Id = 104, ClaimType = "pos/permission", ClaimValue="productcategories.delete", RoleId=role.Id},
                    new RoleClaim(){Id = 105, ClaimType = "pos/permission", ClaimValue="posconfiguration.delete", RoleId=role.Id},
                    new RoleClaim(){Id = 106, ClaimType = "pos/permission", ClaimValue="stockreports.delete", RoleId=role.Id},
                    new RoleClaim(){Id = 107, ClaimType = "pos/permission", ClaimValue="stockchangeitems.delete", RoleId=role.Id},
                    new RoleClaim(){Id = 108, ClaimType = "pos/permission", ClaimValue="stockchanges.delete", RoleId=role.Id},
                    new RoleClaim(){Id = 109, ClaimType = "pos/permission", ClaimValue="stocks.delete", RoleId=role.Id},
                    new RoleClaim(){Id = 110, ClaimType = "pos/permission", ClaimValue="vendorpurchaseitems.delete", RoleId=role.Id},
                    new RoleClaim(){Id = 111, ClaimType = "pos/permission", ClaimValue="vendorpurchases.delete", RoleId=role.Id}
                };
                // Claims are only written when the role was newly created, so an existing role
                // keeps whatever claims it already has.
                _repository.CreateRoleClaims(roleClaims);
            }
        }

        public void CreateStaffRole()
        {
            // This is the same exact-name lookup as the warehouse method, applied to "Staf".
            var exist = _repository.Search().Result.Where(e => e.Name == "Staf").FirstOrDefault();
            if (exist == null)
            {
                Role role = new()
                {
                    Id = Guid.NewGuid(),
                    Name = "Staf",
                    NormalizedName = "staf"
                };
                _repository.Create(role);

                List<RoleClaim> roleClaims = new()
                {
                    new RoleClaim(){Id = 112, ClaimType = "pos/permission", ClaimValue="products.delete", RoleId=role.Id},
                    new RoleClaim(){Id = 113, ClaimType = "pos/permission", ClaimValue="salesorders.delete", RoleId=role.Id},
                    new RoleClaim(){Id = 114, ClaimType = "pos/permission", ClaimValue="salesorderitems.delete", RoleId=role.Id},
                    new RoleClaim(){Id = 115, ClaimType = "pos/permission", ClaimValue="menus.delete", RoleId=role.Id},
                    new RoleClaim(){Id = 116, ClaimType = "pos/permission", ClaimValue="menuitems.delete", RoleId=role.Id},
                    new RoleClaim(){Id = 117, ClaimType = "pos/permission", ClaimValue="payments.delete", RoleId=role.Id}
                };
                _repository.CreateRoleClaims(roleClaims);
            }

            // This check runs whether or not "Staf" was just created, so a missing "Display" role
            // is still seeded on any call.
            var exist2 = _repository.Search().Result.Where(e => e.Name == "Display").FirstOrDefault();
            if (exist2 == null)
            {
                Role role = new()
                {
                    Id = Guid.NewGuid(),
                    Name = "Display",
                    NormalizedName = "display"
                };
                _repository.Create(role);

                // This set holds the same six permission values as the "Staf" set and differs only
                // in ids and RoleId.
                List<RoleClaim> roleClaims = new()
                {
                    new RoleClaim(){Id = 118, ClaimType = "pos/permission", ClaimValue="products.delete", RoleId=role.Id},
                    new RoleClaim(){Id = 119, ClaimType = "pos/permission", ClaimValue="salesorders.delete", RoleId=role.Id},
                    new RoleClaim(){Id = 120, ClaimType = "pos/permission", ClaimValue="salesorderitems.delete", RoleId=role.Id},
                    new RoleClaim(){Id = 121, ClaimType = "pos/permission", ClaimValue="menus.delete", RoleId=role.Id},
                    new RoleClaim(){Id = 122, ClaimType = "pos/permission", ClaimValue="menuitems.delete", RoleId=role.Id},
                    new RoleClaim(){Id = 123, ClaimType = "pos/permission", ClaimValue="payments.delete", RoleId=role.Id}
                };
                _repository.CreateRoleClaims(roleClaims);
            }

        }
    }
}
