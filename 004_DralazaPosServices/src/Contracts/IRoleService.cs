/*
 * Declares asynchronous role search and lookup by Guid, plus two synchronous parameterless setup
 * calls returning nothing.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Services.Contracts
{
    public interface IRoleService
    {
        Task<IEnumerable<Role>> Search();
        Task<Role> Details(Guid id);

        void CreateWarehouseRole();
        void CreateStaffRole();
    }
}
