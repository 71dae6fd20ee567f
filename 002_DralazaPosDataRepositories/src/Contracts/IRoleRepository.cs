/*
 * Declares role queries as asynchronous and role and claim creation as synchronous. The interface
 * does not extend IGenericRepository.
 */
using Dralaza.Pos.Entities;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
    public interface IRoleRepository
    {
        Task<IEnumerable<Role>> Search();
        Task<Role> Details(Guid id);
        Role Create(Role role);
        void CreateRoleClaims(List<RoleClaim> roleClaims);
    }
}
