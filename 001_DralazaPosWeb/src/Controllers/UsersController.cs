/*
 * Exposes user management over HTTP under api/users. Listing, lookup, create, update and delete
 * are forwarded to IUserService and mapped with AutoMapper, each guarded by a users.* policy on
 * top of the class-wide [Authorize]. Password change and reset also issue a token: after the
 * service updates the password, the controller logs the user in again with the new password
 * through GetClaimsIdentity. It then builds claims from the user's role in PosDbContext via
 * GetClaimList and returns a JWT produced by TokenHelper. The injected IJwtFactory, UserManager
 * and PosDbContext are used only on this token path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Security.Principal;
using System.Threading.Tasks;
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Security;
using Dralaza.Pos.Services.Contracts;
using Dralaza.Pos.Web.Helpers;
using Dralaza.Pos.Web.Models;
using Dralaza.Pos.Web.Models.Mappers;
using Dralaza.Pos.Web.Validation;

namespace Dralaza.Pos.Web.Controllers
{
    [Route("api/users")]
    [Authorize]
    public class UsersController : Controller
    {
        private readonly IMapper _mapper;
        private readonly IUserService _service;
        private readonly IJwtFactory _jwtFactory;
        private readonly JwtIssuerOptions _jwtOptions;
        private readonly UserManager<User> _manager;
        private readonly Data.PosDbContext _posDbContext;
        private readonly PosConfig _posConfig;

        public UsersController(
            IMapper mapper, 
            IUserService service,
            IJwtFactory _jwtFactory,
            Data.PosDbContext _posDbContext,
            UserManager<User> _manager,
            PosConfig posConfig)
        {
            _mapper = mapper;
            _service = service;
            this._jwtFactory = _jwtFactory;
            // This is not taken from DI, so every token is generated with a default-constructed
            // JwtIssuerOptions and carries whatever issuer settings its defaults hold.
            _jwtOptions = new JwtIssuerOptions();
            this._posDbContext = _posDbContext;
            this._manager = _manager;
            _posConfig = posConfig;
        }

        [HttpGet]
        [Authorize(Policy = "users.read")]
        public  List<UsersModel> Search()
        {
            return _service.GetUsers();
        }

        [HttpGet("pin/{pin}")]
        [Authorize(Policy = "users.read")]
        public async Task<IEnumerable<UserModel>> Search([FromRoute] string pin)
        {
            return _mapper.Map<IEnumerable<UserModel>>(await _service.Search(pin));
        }

        [HttpGet("{id}")]
        [Authorize(Policy = "users.read")]
        public UserModel Details([FromRoute] Guid id)
        {
            var user = _service.Details(id);
            var model = _mapper.Map<UserModel>(user);
            // Role is not produced by the mapping; it is filled in afterwards from the service,
            // based on the stored user entity.
            model.Role = _service.RoleUser(user);
            return model;
        }

        [HttpPost]
        [ValidateModel]
        [Authorize(Policy = "users.write")]
        public UserModel Create([FromBody] UserModel model)
        {
            // Password and Username are handed to the service separately from the mapped User
            // entity, and the entity the service returns is mapped back for the response.
            return _mapper.Map<UserModel>(_service.Create(_mapper.Map<User>(model),model.Password,model.Username));
        }

        [HttpPut("{id}")]
        [ValidateModel]
        [Authorize(Policy = "users.write")]
        public async Task<UserModel> Update([FromRoute] Guid id, [FromBody] UserModel model)
        {
            return _mapper.Map<UserModel>(await _service.Update(id, _mapper.Map<User>(model)));
        }

        /// <summary>
        /// No users.* policy applies here, only the class-level [Authorize], and all three password
        /// values arrive as route segments.
        /// </summary>
        [HttpPut("changepassword/{id}/{currentpassword}/{password}/{confirmpassword}")]
        public async Task<IActionResult> ChangePassword([FromRoute] Guid id, [FromRoute] string currentpassword, [FromRoute] string password, [FromRoute] string confirmpassword)
        {
            // The service performs the change and returns the user. That user's UserName, rather
            // than the route id, is then used to log in again with the new password.
            var user = _service.ChangePassword(id, currentpassword, password, confirmpassword);
            var u = new UserModel {Username = user.UserName, Password = password};
            // Pin is left null, so GetClaimsIdentity takes the username/password branch. A null
            // identity means the user was not found or the new password did not verify, and this
            // becomes a localized bad request.
            var (identity, identityUser) = await GetClaimsIdentity(u);
            if (identity==null)
            {
                throw new DralazaPosBadRequestException(_posConfig.Localizator.Get("PIN-i nuk eshte i sakt", _posConfig.LanguageCode));
            }
            var jwt = await TokenHelper.GenerateJwt(identity, _jwtFactory, identityUser.UserName, _jwtOptions,
                new JsonSerializerSettings {Formatting = Formatting.Indented});           
            return new OkObjectResult(jwt);
        }

        /// <summary>
        /// Anonymous callers can reach this action. The value returned by the service is used as
        /// the password for an immediate login, and the resulting token is returned just as in
        /// ChangePassword.
        /// </summary>
        [HttpPut("resetpassword/{username}")]
        [AllowAnonymous]
        public async Task<IActionResult> ResetPassword([FromRoute] string username)
        {
            var password =_service.ResetPassword(username);
            var u = new UserModel { Username = username, Password = password };
            var (identity, identityUser) = await GetClaimsIdentity(u);
            if (identity == null)
            {
                throw new DralazaPosBadRequestException(_posConfig.Localizator.Get("PIN-i nuk eshte i sakt", _posConfig.LanguageCode));
            }
            var jwt = await TokenHelper.GenerateJwt(identity, _jwtFactory, identityUser.UserName, _jwtOptions,
                new JsonSerializerSettings { Formatting = Formatting.Indented ,StringEscapeHandling = StringEscapeHandling.Default});
            return new OkObjectResult(jwt);
        }
    
        [HttpDelete("{id}")]
        [Authorize(Policy = "users.delete")]
        public async Task Delete([FromRoute] Guid id)
        {
            await _service.Delete(id);
        }

        /// <summary>
        /// Resolves credentials to a claims identity and the matching User, or to a pair of nulls.
        /// A non-null Pin is tried first, by exact match against PosDbContext.Users. If no user has
        /// that PIN, control falls through to the username/password branch. That branch needs both
        /// values non-empty, finds the user through UserManager and verifies the password.
        /// </summary>
        private async Task<KeyValuePair<ClaimsIdentity, User>> GetClaimsIdentity(UserModel credentials)
        {
            //logged with pin
            if (credentials.Pin != null)
            {
                var user = _posDbContext.Users.FirstOrDefault(e => e.Pin == credentials.Pin);
                if (user != null)
                {
                    return await Task.FromResult(new KeyValuePair<ClaimsIdentity, User>(new ClaimsIdentity(
                        new GenericIdentity(user.UserName, "Token"),
                        GetClaimList(user)),user));
                }
            }

            //Logged witn username and password
            if (!credentials.Username.IsNullOrEmpty() && !credentials.Password.IsNullOrEmpty())
            {
                var userToVerify = await _manager.FindByNameAsync(credentials.Username);
                if (userToVerify == null)
                    return await Task.FromResult(new KeyValuePair<ClaimsIdentity, User>(null, null));
                var passwordVerified = await _manager.CheckPasswordAsync(userToVerify, credentials.Password);
                if (passwordVerified)
                {
                    return await Task.FromResult(new KeyValuePair<ClaimsIdentity, User>(new ClaimsIdentity(
                        new GenericIdentity(userToVerify.UserName, "Token"),
                        GetClaimList(userToVerify)),userToVerify));

                }
            }

            return await Task.FromResult(new KeyValuePair<ClaimsIdentity, User>(null,null));
        }

        /// <summary>
        /// Builds the token claims from every RoleClaim of the user's role plus a pos/userId claim
        /// holding the user's Guid. Only the first UserRoles row found is used, so a user with
        /// several roles gets the claims of one role only. A user with no role still gets the
        /// userId claim.
        /// </summary>
        private  List<Claim> GetClaimList(User user)
        {
            var claims = new List<Claim>();
            var userRole = _posDbContext.UserRoles.FirstOrDefault(e => e.UserId == user.Id);
            if (userRole != null)
            {
                var claimRoles = _posDbContext.RoleClaims.Where(e => e.RoleId == userRole.RoleId).ToList();
                foreach (var role in claimRoles)
                {
                    claims.Add(new Claim(role.ClaimType, role.ClaimValue));
                }
            }
            claims.Add(new Claim("pos/userId", user.Id.ToString()));
            return claims;
        }   

        /// <summary>
        /// This anonymous lookup by PIN returns the service's UsersModel directly, without
        /// AutoMapper, unlike the policy-protected pin/{pin} search.
        /// </summary>
        [HttpGet("getByPin/{pin}")]
        [AllowAnonymous]
        public UsersModel GetUserByPin([FromRoute] string pin)
        {
            return  _service.GetUserByPin(pin);
        }
    }
}
