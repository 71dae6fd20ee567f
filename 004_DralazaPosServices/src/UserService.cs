/*
 * Manages application users on top of ASP.NET Core Identity. A user repository handles queries and
 * plain field updates, while UserManager and RoleManager handle passwords, reset tokens and roles.
 * ChangePassword, both username-based resets and Update keep a user's Pin equal to the Identity
 * password they set. PIN and name clashes are checked against the repository before Identity is
 * called, and failures surface as localized not-found or validation exceptions. Most Identity
 * calls are blocked on with Result or Wait, and Delete is a soft delete done through Update.
 */
using Microsoft.AspNetCore.Identity;
using Microsoft.Extensions.Logging;
using Dralaza.Pos.Data.Repositories;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Utils;
using Dralaza.Pos.Services.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace Dralaza.Pos.Services
{
    public class UserService : IUserService
    {
        private readonly IUserRepository _repository;
        private readonly UserManager<User> _manager;
        private readonly RoleManager<Role> _managerRole;
        private readonly ILogger<UserService> _logger;
        private readonly PosConfig _posConfig;
        public UserService(IUserRepository repository, UserManager<User> manager, RoleManager<Role> managerRole, ILogger<UserService> logger, PosConfig posConfig)
        {
            _repository = repository;
            _manager = manager;
            _posConfig = posConfig;
            _logger = logger;
            _managerRole = managerRole;
        }

        public List<UsersModel> GetUsers()
        {
            return _repository.GetUsers();
        }
        public Employee GetEmployeeByUserId(Guid UserId)
        {
            return _repository.GetEmployeeByUserId(UserId);
        }
        public async Task<IEnumerable<User>> Search(string pin=null)
        {
            return await _repository.Search(pin);
        }

        public User Details(Guid id)
        {
            return _repository.Details(id);
        }
        public string RoleUser(User user)
        {
            // Takes the first role name returned by GetRolesAsync and returns the matching role's
            // NormalizedName. A user with no roles gives null, because no role name equals null.
            var result = _managerRole.Roles.Where(g => g.Name.Equals(_manager.GetRolesAsync(user).Result.FirstOrDefault()))?.FirstOrDefault();

            // test rezultatin ne rast se osht null
            return result?.NormalizedName;
        }
        public User Create(User user, string password,string username)
        {
            user.Id = Guid.NewGuid();
            user.CreatedDate = DateTime.Now;
            // The name is lowercased and stripped of spaces before any check, so "John Doe" is
            // stored as "johndoe". A null UserName makes Replace throw.
            user.UserName = user.UserName.Replace(" ", "").ToLower();
            // The lookup uses user.Pin and the username argument, not user.UserName. The error
            // thrown on a match depends on which argument is null: a username with a null password
            // gives one message, a password with a null username gives the other. If both or
            // neither are null, a match is ignored here and CreateAsync decides.
            var existUserOrPin = _repository.Search(user.Pin,username).Result;
            if (existUserOrPin.Any())
            {
                if (username != null && password==null)
                    throw new DralazaPosNotFoundException(_posConfig.Localizator.Get("Ky Emer eshte ne perdorim! Ju lutem zgjedhni nje tjeter.", _posConfig.LanguageCode));
                else if (username == null && password != null)
                    throw new DralazaPosNotFoundException(_posConfig.Localizator.Get("Ky PIN eshte ne perdorim! Ju lutem zgjedhni nje tjeter.", _posConfig.LanguageCode));
            }
           
            // Any Identity error, whatever its cause, is reported with the same localized message
            // as the name clash above.
            var status=_manager.CreateAsync(user, password).Result;
            if (status.Errors.Count()!=0)
            {
                throw new DralazaPosNotFoundException(_posConfig.Localizator.Get("Ky Emer eshte ne perdorim! Ju lutem zgjedhni nje tjeter.", _posConfig.LanguageCode));
            }
            return user;
        }
        public async Task<User> Update(Guid id, User user)
        {
            // Only fields that differ are copied onto the stored user, and dirty keeps the
            // repository write for when something changed. resetPin records that the Identity
            // password must follow the new Pin.
            var dirty = false;
            var resetPin = false;
            var old = Details(id);
            if (old.UserName != user.UserName)
            {
                old.UserName = user.UserName;
                dirty = true;
            }
            if (old.Email != user.Email)
            {
                old.Email = user.Email;
                dirty = true;
            }
            if (old.Pin != user.Pin)
            {
                // A changed Pin is rejected if the Pin search returns any user, before any field
                // is written.
                var existingUser = _repository.Search(user.Pin).Result;
                if(existingUser.Any())
                {
                    throw new DralazaPosNotFoundException(_posConfig.Localizator.Get("Ky PIN eshte ne perdorim! Ju lutem zgjedhni nje tjeter.", _posConfig.LanguageCode));
                }
                old.Pin = user.Pin;
                resetPin = true;
                dirty = true;
            }
            if (old.PushToken != user.PushToken)
            {
                old.PushToken = user.PushToken;
                dirty = true;
            }
            if (old.Active != user.Active)
            {
                old.Active = user.Active;
                dirty = true;
            }

            // Deleted only moves from false to true here; a false value in user never restores a
            // deleted record.
            if (user.Deleted)
            {
                old.Deleted = true;
                dirty = true;
            }
            if (old.DisplayControllerPermission != user.DisplayControllerPermission)
            {
                old.DisplayControllerPermission = user.DisplayControllerPermission;
                dirty = true;
            }
            if (dirty)
            {
                var saved = await _repository.Update(old);
                if (resetPin)
                {
                    // The password is reset to the new Pin only after the save succeeds.
                    // ResetPassword catches all exceptions, so this call never throws.
                    ResetPassword(saved, user.Pin);
                }
            }
            // Returns the stored instance with the changes applied, not the value the repository
            // returned.
            return old;
        }
        public async Task<User> OneTimePassword(Guid id, bool oneTimeUse)
        {
            var old = Details(id);
            old.OneTimeUse = oneTimeUse;


            return await _repository.Update(old); ;
        }
        public User ChangePassword(Guid id, string currentpassword, string password, string confirmpassword)
        {
            // Checks run in this order: confirmation match, then the new value among AllPins for
            // this id, then Identity's check of the current password. The first failure throws a
            // validation exception keyed "password".
            if (password != confirmpassword)
            {
                var sameErrors1 = new Dictionary<string, string>();
                sameErrors1.Add("password", "Password-i nuk perputhet!");
                throw new DralazaPosValidationException(sameErrors1);
            }

            var pin = _repository.AllPins(id).Where(g => g.Equals(password));
            if (pin.Count() > 0)
            {
                var errors = new Dictionary<string, string>();
                errors.Add("password", "Ky pin eshte ne perdorim!");
                throw new DralazaPosValidationException(errors);
            }
            var user = Details(id);
            user.OneTimeUse = false;
            user.Pin = password;
            // Pin and OneTimeUse are set on the entity before ChangePasswordAsync, so Identity's
            // update of the user can store them together with the new hash.
            var result = _manager.ChangePasswordAsync(user, currentpassword, password);
            if (!result.Result.Succeeded)
            {
                var errors = new Dictionary<string, string>();
                // All Identity error descriptions are joined with spaces under the one "password"
                // key; for example, errors "A" and "B" become "A B".
                result.Result.Errors.ToList().ForEach(t => errors["password"] = errors.TryGetValue("password", out var previous) ? previous + " " + t.Description : t.Description);
                throw new DralazaPosValidationException(errors);
            }
            return user;
        }
        /// <summary>
        /// Generates a random password, applies it through a reset token, marks it one-time, mails
        /// it with Email.Send and returns it. Any exception, including the missing-user and
        /// missing-email checks, is caught and turned into a null return.
        /// </summary>
        public string ResetPassword(string username)
        {
            try
            {
                var user = _repository.DetailsUsername(username);
                if (user == null)
                {
                    throw new DralazaPosNotFoundException(_posConfig.Localizator.Get("Ky perdorues nuk ekziston! Ju lutem provoni nje tjeter.", _posConfig.LanguageCode));

                }

                if (user.Email == null)
                {
                    throw new DralazaPosNotFoundException(_posConfig.Localizator.Get("Ky perdorues nuk ka email! Ju lutem kontaktoni administratorin qe ta shtoj email.", _posConfig.LanguageCode));

                }

                var newPassword = GenerateRandomPassword();
                var result = _manager.GeneratePasswordResetTokenAsync(user).Result;
                // OneTimeUse true marks the mailed password as temporary; ChangePassword and
                // ResetPasswordPin set it back to false.
                user.OneTimeUse = true;
                user.Pin = newPassword;

                var stm = _manager.ResetPasswordAsync(user, result, newPassword).Result;


                string body = $"Përshendetje, <br><br>" +
                              $"Kemi pranuar kërkesë për gjenerimin e fjalëkalimit nga ju.Ky është fjalëkalimi i ri:<br><br>" +
                              $"<strong>{newPassword}</strong> <br><br>" +
                              $"Nëse ky email apo informatë nuk ka lidhje me ju, atëherë ju lutem që ta fshini menjëherë dhe të na njoftoni nëse dyshoni se llogaria juaj mund të jetë keqpërdorur.";
                Email.Send(user.Email, body, "DRALAZA Password Reset");
                return newPassword;
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Unlike ResetPassword(string), errors reach the caller, because the catch rethrows. The
        /// value becomes both Pin and password. It is rejected if found in AllPins for this user,
        /// and Identity failures are joined into a "password" validation error.
        /// </summary>
        public void ResetPasswordPin(string username,string password)
        {
            try
            {
                var user = _repository.DetailsUsername(username);
                if (user == null)
                {
                    throw new DralazaPosNotFoundException(_posConfig.Localizator.Get("Ky perdorues nuk ekziston! Ju lutem provoni nje tjeter.", _posConfig.LanguageCode));

                }
                var pin = _repository.AllPins(user.Id).Where(g => g.Equals(password));
                if (pin.Count() > 0)
                {
                    var errors = new Dictionary<string, string>();
                    errors.Add("password", "Ky pin eshte ne perdorim!");
                    throw new DralazaPosValidationException(errors);
                }
                var result = _manager.GeneratePasswordResetTokenAsync(user).Result;
                user.OneTimeUse = false;
                user.Pin = password;
                var rr = _manager.ResetPasswordAsync(user, result, password).Result;
                if (!rr.Succeeded)
                {
                    var errors = new Dictionary<string, string>();
                    rr.Errors.ToList().ForEach(t => errors["password"] = errors.TryGetValue("password", out var previous) ? previous + " " + t.Description : t.Description);
                    throw new DralazaPosValidationException(errors);
                }

            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Update calls this after a Pin change, and Pin is already set there. This overload only
        /// sets the password through a reset token and clears OneTimeUse, swallowing every
        /// exception, including the null-user one.
        /// </summary>
        public void ResetPassword(User user, string password)
        {
            try
            {
                if (user == null)
                {
                    throw new DralazaPosNotFoundException(_posConfig.Localizator.Get("Ky perdorues nuk ekziston! Ju lutem provoni nje tjeter.", _posConfig.LanguageCode));

                }

                var result = _manager.GeneratePasswordResetTokenAsync(user).Result;
                user.OneTimeUse = false;
                var rr = _manager.ResetPasswordAsync(user, result, password).Result;

            }
            catch
            {
            }
        }

        /// <summary>
        /// Flags the user deleted and inactive and renames it "deleted_" plus its Id, which frees
        /// the original name. Because user.Deleted is true, Update always saves, whether or not its
        /// own Details call sees the other fields as changed.
        /// </summary>
        public async Task Delete(Guid id)
        {
            var details = Details(id);

            details.Deleted = true;
            details.Active = false;
            details.UserName = "deleted_" + details.Id;

            await Update(id, details);
        }

        /// <summary>
        /// Seeds a first admin only when no migrations are pending and Identity has no users at
        /// all. It creates the user, initializes roles through SeedRepository, then assigns the
        /// admin role. Any exception in these steps is swallowed.
        /// </summary>
        public void CreateAdmin()
        {

            bool pendingMigration = _repository.PendingMigrations();
            if (pendingMigration)
            { 
            }
            else 
            {

                try
                {
                    var users = _manager.Users;
                    if (users != null && !users.Any())
                    {
                        var user = new User { Id = Guid.NewGuid(), UserName = "admin", Pin = "7800", Active = true };

                        // Create the user, should be successful; the seeding after this uses the same context, so it waits.
                        _manager.CreateAsync(user, "admin").Wait();
                        new Dralaza.Pos.Data.Repositories.SeedRepository(_managerRole).Init().Wait();
                        _manager.AddToRoleAsync(user, Dralaza.Pos.Data.Repositories.SeedRepository.AdminRole).Wait();
                    }
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Inserts one character from each required set at a random position, then adds random
        /// characters until both RequiredLength and RequiredUniqueChars are met. With the defaults
        /// that is one uppercase, one lowercase and one digit, then 13 more, for exactly 16. The
        /// first three come from different sets, so three distinct characters are already present.
        /// Randomness comes from RandomNumberGenerator.
        /// </summary>
        public static string GenerateRandomPassword(PasswordOptions opts = null)
        {
            if (opts == null) opts = new PasswordOptions()
            {
                RequiredLength = 16,
                RequiredUniqueChars = 3,
                RequireDigit = true,
                RequireLowercase = true,
                RequireNonAlphanumeric = false,
                RequireUppercase = true
            };

            string[] randomChars = new[] {
                "ABCDEFGHJKLMNOPQRSTUVWXYZ",    // uppercase 
                "abcdefghijkmnopqrstuvwxyz",    // lowercase
                "0123456789",                   // digits
                "A132093sdfasdf"
            };

            List<char> chars = new List<char>();

            if (opts.RequireUppercase)
                chars.Insert(NextRandom(0, chars.Count),
                    randomChars[0][NextRandom(0, randomChars[0].Length)]);

            if (opts.RequireLowercase)
                chars.Insert(NextRandom(0, chars.Count),
                    randomChars[1][NextRandom(0, randomChars[1].Length)]);

            if (opts.RequireDigit)
                chars.Insert(NextRandom(0, chars.Count),
                    randomChars[2][NextRandom(0, randomChars[2].Length)]);

            if (opts.RequireNonAlphanumeric)
                chars.Insert(NextRandom(0, chars.Count),
                    randomChars[3][NextRandom(0, randomChars[3].Length)]);

            // i starts at the current count, so the loop only adds what is missing. Each pass may
            // pick any of the four sets, including the last one while RequireNonAlphanumeric is
            // false.
            for (int i = chars.Count; i < opts.RequiredLength || chars.Distinct().Count() < opts.RequiredUniqueChars; i++)
            {
                string rcs = randomChars[NextRandom(0, randomChars.Length)];
                chars.Insert(NextRandom(0, chars.Count),
                    rcs[NextRandom(0, rcs.Length)]);
            }

            return new string(chars.ToArray());
        }
        /// <summary>
        /// GetInt32 has an exclusive upper bound and rejects an empty range. Returning minValue
        /// instead lets the first Insert use position 0 while chars is still empty.
        /// </summary>
        private static int NextRandom(int minValue, int maxValue)
        {
            return maxValue <= minValue ? minValue : RandomNumberGenerator.GetInt32(minValue, maxValue);
        }
        public UsersModel GetUserByPin(string pin)
        {
           return _repository.GetUserByPin(pin);
        }
        public void revokeOtherSuperadmins()
        {
            _repository.revokeOtherSuperadmins();
        }
    }
}
