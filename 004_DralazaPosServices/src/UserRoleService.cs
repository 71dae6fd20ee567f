/*
 * Thin async wrapper over the user-role repository. Create assigns a fresh Id, and Update is done
 * as delete-then-create keyed by the user.
 */
using Microsoft.AspNetCore.Identity;
using Microsoft.Extensions.Logging;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Services.Contracts;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Dralaza.Pos.Services
{
    public class UserRoleService : IUserRoleService
    {
        private readonly IUserRoleRepository _repository;
        public UserRoleService(IUserRoleRepository repository, ILogger<UserService> logger)
        {
            _repository = repository;
        }
        public async Task<IEnumerable<UserRole>> Search(Guid userId)
        {
            return await _repository.Search(userId);
        }
        public async Task<int> SearchByRoleId(Guid roleId)
        {
            return await _repository.SearchByRoleId(roleId);
        }
        public async Task<UserRole> Create(UserRole userRole)
        {
            userRole.Id = Guid.NewGuid();
            return await _repository.Create(userRole);
        }
        public async Task<UserRole> Update(UserRole userRole)
        {
            // Delete takes the user Id, so whatever role records it removes for this user are
            // replaced by the single given record. Create overwrites userRole.Id, so the returned
            // object carries the new Id, not the one passed in.
            await Delete(userRole.UserId);
            await Create(userRole);

            return userRole;
        }
        public async Task Delete(Guid userId)
        {
            await _repository.Delete(userId);
        }
    }
}
