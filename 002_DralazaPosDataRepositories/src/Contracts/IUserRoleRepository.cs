/*
 * Declares user role search, creation and deletion by user id, plus a count by role id and a
 * migration check.
 */
using Dralaza.Pos.Entities;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
    public interface IUserRoleRepository
    {
        Task<IEnumerable<UserRole>> Search(Guid userId);

        Task<UserRole> Create(UserRole userRole);

        Task Delete(Guid userId);

        bool PendingMigrations();
        Task<int> SearchByRoleId(Guid roleId);
    }
}
