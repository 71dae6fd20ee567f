/*
 * Lists, counts, adds and removes user-role links through the EF context, saving after each write.
 */
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Dralaza.Pos.Data.Repositories
{
    public class UserRoleRepository : IUserRoleRepository
    {
        private readonly PosDbContext _context;
        public UserRoleRepository(PosDbContext context)
        {
            _context = context;
        }

        public async Task<IEnumerable<UserRole>> Search(System.Guid userId)
        {
            return await _context.UserRoles.Where(e => e.UserId == userId).ToListAsync();
        }

        /// <summary>
        /// Loads every link for the role and counts them in memory, returning 0 when the role is
        /// unused.
        /// </summary>
        public async Task<int> SearchByRoleId(System.Guid roleId)
        {

            var result = await _context.UserRoles.Where(e => e.RoleId == roleId).ToListAsync();
            return result.Count;
        }


        public async Task<UserRole> Create(UserRole userRole)
        {
            _context.Add(userRole);
            await _context.SaveChangesAsync();
            return userRole;
        }

        /// <summary>
        /// Removes only the first role link found for the user. First throws
        /// InvalidOperationException when the user has none.
        /// </summary>
        public async Task Delete(System.Guid userId)
        {
            IEnumerable<UserRole> userRoles = await Search(userId);
            _context.Remove(userRoles.First());
            await _context.SaveChangesAsync();
        }

        public bool PendingMigrations()
        {
            return _context.Database.GetPendingMigrations().Any();
        }
    }
}
