/*
 * Declares user account operations that mix synchronous and Task-returning methods, so callers
 * must await Search, Update, Delete and OneTimePassword but not the rest.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dralaza.Pos.Entities;

#nullable enable

namespace Dralaza.Pos.Services.Contracts
{
    public interface IUserService
    {
        List<UsersModel> GetUsers();
        /// <summary>
        /// pin is optional and nullable; leaving it out passes null.
        /// </summary>
        Task<IEnumerable<User>> Search(string? pin = null);

        User Details(Guid id);

        /// <summary>
        /// Password and username are passed as separate arguments, not as fields of the User.
        /// </summary>
        User Create(User user, string password, string username);

        Task<User> Update(Guid id, User user);

        User ChangePassword(Guid id, string currentpassword, string password, string confirmpassword);

        string ResetPassword(string email);

        Task Delete(Guid id);

        void CreateAdmin();

        Task<User> OneTimePassword(Guid id, bool oneTimeUse);

        string RoleUser(User user);
        
        void ResetPasswordPin(string username, string password);

        UsersModel GetUserByPin(string pin);

        Employee GetEmployeeByUserId(Guid UserId);

        void revokeOtherSuperadmins();
    }
}
