using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Dralaza.Pos.Data;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Security;
using Dralaza.Pos.Services.Contracts;
using Dralaza.Pos.Web.Helpers;
using Dralaza.Pos.Web.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Security.Principal;
using System.Threading.Tasks;

namespace Dralaza.Pos.Web.Controllers
{
    [Route("api/login")]
    public class LoginController : Controller
    {
        private readonly UserManager<User> _manager;
        private readonly IJwtFactory _jwtFactory;
        private readonly JwtIssuerOptions _jwtOptions;
        private readonly PosDbContext _posDbContext;
        private readonly IEmployeeService _employeeService;
        private readonly PosConfig _posConfig;
        private readonly IPosConfiguationService _posConfigurationService;

        public LoginController(UserManager<User> manager, IJwtFactory jwtFactory, PosDbContext posDbContext, IEmployeeService employeeService,
                             PosConfig posConfig, IPosConfiguationService posConfigurationService)
        {
            _manager = manager;
            _jwtFactory = jwtFactory;
            _jwtOptions = new JwtIssuerOptions();
            _posDbContext = posDbContext;
            _employeeService = employeeService;
            _posConfig = posConfig;
            _posConfigurationService = posConfigurationService;
        }

        [HttpPost]
        public async Task<IActionResult> Post([FromBody] UserModel credentials)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }
            if (!string.IsNullOrEmpty(credentials.PosValue) && !string.IsNullOrEmpty(credentials.PosId) && !IsDebug)
            {
                var posVal = _employeeService.PosValue();
                if (string.IsNullOrEmpty(posVal) || (!string.IsNullOrEmpty(posVal) && !ConfigHelper.Decrypt(posVal, credentials.PosId).Split(";").Contains(credentials.PosValue)))
                    throw new LicenceException(_posConfig.Localizator.Get("Kjo paisje nuk eshte e licencuar kontakto DRALAZA LLC", _posConfig.LanguageCode));
            }

            var result = await GetClaimsIdentity(credentials);
            if (result.Key == null)
            {
                throw new DralazaPosBadRequestException(_posConfig.Localizator.Get("PIN-i nuk eshte i sakt", _posConfig.LanguageCode));
            }
            if (!IsDebug)
            {
                var validator = new LicenceValidator();
                var check = validator.ValidateLicence();
                if (!check.Item1)
                {
                    var checkLic = validator.CheckMyLicenceAsync().Result;
                    check = validator.ValidateLicence();
                    if (!check.Item1)
                        throw new Exception(check.Item2);
                    var licence = Standard.Licensing.License.Load(ConfigHelper.GetLicence());
                    var licenceInfo = new LicenceInfo();
                    licenceInfo.Type = licence.Type.ToString();
                    licenceInfo.From = DateTime.Now;
                    licenceInfo.To = licence.Expiration;
                    licenceInfo.Active = true;
                    _posConfigurationService.SaveLicense(licenceInfo);
                }
            }
            var jwt = await TokenHelper.GenerateJwt(result.Key, _jwtFactory, result.Value.UserName, _jwtOptions, new JsonSerializerSettings { Formatting = Formatting.Indented });
            var viewModel = _employeeService.GetEmployeeData(result.Value.Id);
                if (_posConfig.orderMode == true)
                {
                    viewModel.DirectOrder = true;
                    viewModel.Delivery = true;
                    viewModel.DeliveryDefault = true;
                    viewModel.OrderTotalNonFical = true;
                    viewModel.DisableOrderComments = false;
                    viewModel.OrderTotalNonFiscalItemComment = true;
                }
                var definition = new
                {
                    jwt = Newtonsoft.Json.Linq.JObject.Parse(jwt),
                    posConfig = viewModel,
                    deviceId = ConfigHelper.DeviceId,
                    posDisplayPermission = result.Value.DisplayControllerPermission,
                    userId = new { result.Value.DisplayControllerPermission },
                    integrationId = !string.IsNullOrWhiteSpace(ConfigHelper.IntegrationId)
                };

                if(definition.posConfig.EmployeeId != null)
                {
                    _employeeService.TransferToThisDevice(definition.posConfig.EmployeeId.Value,
                        credentials.PosValue); 
                }

            return new OkObjectResult(definition);

        }

        [HttpPost("verify")]
        public async Task<IActionResult> VerifyMobileDevice([FromBody] VerifyDeviceModel credentials)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            if (!string.IsNullOrEmpty(credentials.PosValue) && !string.IsNullOrEmpty(credentials.PosId))
            {
                var posVal = _employeeService.PosValue();
                if (!string.IsNullOrEmpty(posVal) && ConfigHelper.Decrypt(posVal, credentials.PosId).Split(";").Contains(credentials.PosValue))
                {
                    return  await Task.FromResult(new OkObjectResult(new {Result = true}));
                }
            }
            return await Task.FromResult(new OkObjectResult(new { Result = false }));
        }

         private async Task<KeyValuePair<ClaimsIdentity, User>> GetClaimsIdentity(UserModel credentials)
        {
            if (credentials.Pin != null)
            {
                User userToVerifyPin = _posDbContext.Users.FirstOrDefault(e => e.Pin == credentials.Pin && e.Active == true);
                if (userToVerifyPin != null)
                {
                    return await Task.FromResult(new KeyValuePair<ClaimsIdentity, User>(new ClaimsIdentity(new GenericIdentity(userToVerifyPin.UserName, "Token"), GetClaimList(userToVerifyPin)), userToVerifyPin));
                }
            }
            
            if (!credentials.Username.IsNullOrEmpty() && !credentials.Password.IsNullOrEmpty())
            {
                User userToVerify = await _manager.FindByNameAsync(credentials.Username);
                if (userToVerify == null) return await Task.FromResult(new KeyValuePair<ClaimsIdentity, User>(null, null));


                bool loginOk = await _manager.CheckPasswordAsync(userToVerify, credentials.Password);

                if (loginOk)
                {
                    return await Task.FromResult(new KeyValuePair<ClaimsIdentity, User>(new ClaimsIdentity(new GenericIdentity(userToVerify.UserName, "Token"), GetClaimList(userToVerify)), userToVerify));
                }

            }
            return await Task.FromResult(new KeyValuePair<ClaimsIdentity, User>(null, null));
        }

        private List<Claim> GetClaimList(User user)
        {
            List<Claim> claims = new List<Claim>();
            var userRole = _posDbContext.UserRoles.FirstOrDefault(e => e.UserId == user.Id);

            var roleClaims = userRole == null ? new List<RoleClaim>() : _posDbContext.RoleClaims.Where(e => e.RoleId == userRole.RoleId).ToList();

            foreach (var roleClaim in roleClaims)
            {
                claims.Add(new Claim(roleClaim.ClaimType, roleClaim.ClaimValue));
            }
            claims.Add(new Claim("pos/userId", user.Id.ToString()));
            return claims;
        }


        public bool IsDebug
        {
            get
            {
#if DEBUG
                return true;
#endif
                return false;
            }
        }
    }
}
