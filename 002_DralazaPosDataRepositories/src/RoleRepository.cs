/*
 * Reads and creates roles and role claims directly through PosDbContext. Details turns a missing
 * role into a not-found exception with a message localized by PosConfig. Each create saves
 * immediately.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;

namespace Dralaza.Pos.Data.Repositories
{
    public class RoleRepository : IRoleRepository
    {
        private readonly PosDbContext _context;
        private readonly PosConfig _posConfig;

        public RoleRepository(PosDbContext context, PosConfig posConfig)
        {
            _context = context;
            _posConfig = posConfig;
        }


        public async Task<IEnumerable<Role>> Search()
        {
            return await _context.Roles.ToListAsync();
        }

        public async Task<Role> Details(Guid id)
        {
            Role role = await _context.Roles.FirstOrDefaultAsync(e => e.Id == id);
            if (role == null)
            {
                // The message is looked up through PosConfig's Localizator for the configured
                // LanguageCode.
                throw new DralazaPosNotFoundException(_posConfig.Localizator.Get("Role not found", _posConfig.LanguageCode));
            }
            return role;
        }

        public Role Create(Role role)
        {
            // Attach first marks the role Unchanged, then Add moves it to Added, so SaveChanges
            // inserts it. The same applies to the claims in CreateRoleClaims.
            _context.Roles.Attach(role);
            _context.Roles.Add(role);
            _context.SaveChanges();
            return role;
        }

        public void CreateRoleClaims(List<RoleClaim> roleClaims)
        {
            _context.RoleClaims.AttachRange(roleClaims);
            _context.RoleClaims.AddRange(roleClaims);
            _context.SaveChanges();
        }
    }
}
