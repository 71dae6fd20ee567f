/*
 * Declares fully asynchronous user role assignment calls; Delete takes a user Guid, and
 * SearchByRoleId yields an int for a role Guid.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dralaza.Pos.Entities;

#nullable enable

namespace Dralaza.Pos.Services.Contracts
{
    public interface IUserRoleService
    {
        Task<IEnumerable<UserRole>> Search(Guid userId);

        Task<UserRole> Create(UserRole userRole);

        Task<UserRole> Update(UserRole userRole);

        Task Delete(Guid userId);

        Task<int> SearchByRoleId(Guid roleId);
    }
}
