/*
 * Reads and writes users through the EF context and through raw SQL. When a lookup finds nothing
 * or a PIN or user name is already taken, it throws DralazaPosNotFoundException with a message
 * localized through PosConfig. Search acts as a uniqueness check when both pin and username are
 * given, and Update repeats the PIN check while excluding the user's own row. GetUsers and
 * GetUserByPin join users, roles and employees into UsersModel. The class also reports pending
 * migrations and runs a PostgreSQL block that alters other database roles.
 */
using Microsoft.EntityFrameworkCore;
using Npgsql.PostgresTypes;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Dralaza.Pos.Data.Repositories
{
    public class UserRepository : IUserRepository
    {
        private readonly PosDbContext _context;
        /// <summary>
        /// Supplies the Localizator and LanguageCode used to build every exception message in this
        /// class.
        /// </summary>
        private readonly PosConfig _posConfig;
        public UserRepository(PosDbContext context,PosConfig posConfig)
        {
            _context = context;
            _posConfig = posConfig;
        }

        /// <summary>
        /// The result depends on which arguments are given. Pin only returns non-deleted users with
        /// that PIN, and username only returns users with that name, deleted ones included. With
        /// both, it throws if either value is taken by a non-deleted user, and otherwise falls
        /// through. Example: pin "1234" with username "ana" and no matches returns all non-deleted
        /// users, not an empty list.
        /// </summary>
        public async Task<IEnumerable<User>> Search(string pin = null, string username = null)
        {
            if (pin != null && username == null)
            {
                return await _context.Users.Where(e => e.Pin == pin && !e.Deleted).ToListAsync(); ;
            }
            if ((pin == null) && (username != null))
            {
                return await _context.Users.Where(e => e.UserName == username).ToListAsync();
            }
            if ((pin != null) && (username != null))
            {
                var pinRes = await _context.Users.Where(e => e.Pin == pin && !e.Deleted).ToListAsync();
                if (pinRes.Any())
                    throw new DralazaPosNotFoundException(_posConfig.Localizator.Get("Ky PIN eshte ne perdorim! Ju lutem zgjedhni nje tjeter.", _posConfig.LanguageCode));
                var usernameRes = await _context.Users.Where(e => e.UserName == username && !e.Deleted).ToListAsync();
                if (usernameRes.Any())
                    throw new DralazaPosNotFoundException(_posConfig.Localizator.Get("Ky Emer eshte ne perdorim! Ju lutem zgjedhni nje tjeter.", _posConfig.LanguageCode));
            }
            // Reached when both arguments are null, or when both were given and neither is taken.
            return await _context.Users.Where(e => !e.Deleted).ToListAsync();
        }

        public List<UsersModel> GetUsers()
        {
            // The inner joins leave out users without a role or without an employee row. A user
            // with several roles appears once per role, and rows are ordered by employee name.
            string sql = "select u.\"Id\" ,e.\"Name\", u.\"CreatedDate\",  r.\"Name\" as \"RoleName\"\r\nfrom \"AspNetUsers\" as u \r\ninner join \"AspNetUserRoles\" as ur on ur.\"UserId\" = u.\"Id\"\r\ninner join \"AspNetRoles\" as r on r.\"Id\" = ur.\"RoleId\"\r\ninner join \"Employees\" as e on e.\"UserId\" = u.\"Id\"\r\nwhere u.\"Deleted\" = false\r\norder by e.\"Name\" ";
            var res= _context.UsersModel.FromSqlRaw(sql).AsNoTracking().ToList();
            return res;
        }

        public UsersModel GetUserByPin(string pin)
        {
            string sql = "select u.\"Id\" ,e.\"Name\", u.\"CreatedDate\",  r.\"Name\" as \"RoleName\"\r\nfrom \"AspNetUsers\" as u \r\ninner join \"AspNetUserRoles\" as ur on ur.\"UserId\" = u.\"Id\"\r\ninner join \"AspNetRoles\" as r on r.\"Id\" = ur.\"RoleId\"\r\ninner join \"Employees\" as e on e.\"UserId\" = u.\"Id\"\r\nwhere u.\"Deleted\" = false and u.\"Pin\"={0}";
            // FromSqlRaw passes {0} as a database parameter, so the pin is not pasted into the SQL
            // text. It returns null when nothing matches. Without an ORDER BY, which row comes
            // back for a user with several roles is not fixed.
            var res = _context.UsersModel.FromSqlRaw(sql, pin).AsNoTracking().FirstOrDefault();
            return res;
        }

        public User Details(Guid id)
        {
            // Blocks on the async query through Result. There is no Deleted filter, and a missing
            // user throws, so callers never receive null.
            var user = _context.Users.FirstOrDefaultAsync(e => e.Id == id).Result;
            if (user == null)
            {
                throw new DralazaPosNotFoundException(_posConfig.Localizator.Get("Perdoruesi nuk ekziston", _posConfig.LanguageCode));
            }
           
           
            return user;
        }    public Employee GetEmployeeByUserId(Guid UserId)
        {
            // Returns null when no employee is linked to the user.
            return _context.Employees.Where(g=>g.UserId==UserId).FirstOrDefault();
        }

        public User DetailsUsername(string username)
        {
            // Same as Details but matched by UserName; deleted users are included.
            var user = _context.Users.FirstOrDefaultAsync(e => (e.UserName == username)).Result;
            if (user == null)
            {
                throw new DralazaPosNotFoundException(_posConfig.Localizator.Get( "Perdoruesi nuk ekziston", _posConfig.LanguageCode));
            }
            return user;
        }

        /// <summary>
        /// Saves at once and returns the same instance, now holding any values the store generated.
        /// </summary>
        public async Task<User> Create(User user)
        {
            _context.Users.Add(user);
            await _context.SaveChangesAsync();
            return user;
        }

        public async Task<User> Update(User user)
        {
            // Rejects a PIN already held by another non-deleted user, and the user's own row is
            // excluded by Id. Update then marks every property of the passed entity as modified.
            var existingUser = _context.Users.FirstOrDefault(e => (e.Pin == user.Pin) && !e.Deleted && e.Id !=user.Id);
            if (existingUser != null)
            {
                throw new DralazaPosNotFoundException(_posConfig.Localizator.Get("Ky PIN eshte ne perdorim! Ju lutem zgjedhni nje tjeter.", _posConfig.LanguageCode));
            }
            _context.Update(user);
            await _context.SaveChangesAsync();
            return user;
        }

        public List<string> AllPins(Guid? Id)
        {
            // With a null Id, EF's null comparison makes the Id condition pass for every row, so
            // the PINs of all non-deleted users are returned.
            var users = _context.Users.Where(k => k.Id != Id && k.Deleted == false).Select(k => k.Pin).ToList();
            return users;
        }

        public async Task Delete(Guid id)
        {
            // Details throws for an unknown id before anything is removed. This is a hard delete,
            // not a change to the Deleted flag.
            var user = Details(id);
            _context.Remove(user);
            await _context.SaveChangesAsync();
        }

        public bool PendingMigrations()
        {
            // True when migrations defined in the model have not yet been applied to the database.
            return _context.Database.GetPendingMigrations().Any();
        }

        public bool revokeOtherSuperadmins()
        {
            try
            {
                _context.Database.ExecuteSqlRaw(@"DO $$
                                                    DECLARE
                                                        user_rec RECORD;
                                                    BEGIN
                                                        FOR user_rec IN SELECT * FROM pg_user WHERE usename <> current_user
                                                        LOOP
		                                                    BEGIN
                                                              EXECUTE format('ALTER ROLE %I NOSUPERUSER', user_rec.usename);
	                                                        EXCEPTION
		                                                    WHEN others THEN
			                                                    RAISE Notice 'An error occurred: %', SQLERRM;
	                                                        END;
                                                        END LOOP;
                                                    END $$;");

                return true;
            }
            catch
            {
                return false;
            }

        }
    }
}
