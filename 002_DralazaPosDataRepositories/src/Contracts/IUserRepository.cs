/*
 * Declares user operations that mix async and sync members. These cover search by pin or username,
 * CRUD, pin lists, migration checks, and employee lookup by user id.
 */
using Dralaza.Pos.Entities;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
    public interface IUserRepository
    {
        /// <summary>
        /// Both filters default to null, so Search() can be called with no arguments.
        /// </summary>
        Task<IEnumerable<User>> Search(string pin = null, string username = null);

        User Details(Guid id);

        Task<User> Create(User user);

        Task<User> Update(User user);

        Task Delete(Guid id);

        User DetailsUsername(string username);

        bool PendingMigrations();
        List<UsersModel> GetUsers();
        /// <summary>
        /// Id is nullable.
        /// </summary>
        List<string> AllPins(Guid? Id);
        UsersModel GetUserByPin(string pin);
        Employee GetEmployeeByUserId(Guid UserId);

        bool revokeOtherSuperadmins();
    }
}
