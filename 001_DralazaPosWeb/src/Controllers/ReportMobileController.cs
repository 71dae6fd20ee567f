/*
 * Serves the mobile reporting client: token login and password change, read-only sales, stock,
 * order and table queries, configuration read and update, and a database backup trigger. Most
 * actions pass their route values straight to ISalesReportMobileService and return what it gives
 * back. Only the authentication actions and the backup build anything themselves. Login and
 * ChangePassword share GetClaimsIdentity, which finds a user by PIN or by username and password,
 * and GetClaimList, which turns the user's role claims into token claims before TokenHelper signs
 * a JWT. Both actions block on async calls with .Result instead of awaiting.
 */
using System.IO;
using System.Text.RegularExpressions;
using System.Data.Common;
using Npgsql;
using Dralaza.Pos.Entities.Reports;
using Dralaza.Pos.Services.Contracts;
using Dralaza.Pos.Services.Contracts.Reports;
using Dralaza.Pos.Web.Helpers;
using AutoMapper;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Security;
using Dralaza.Pos.Web.Models;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using System.Net.Http;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using Newtonsoft.Json;
using System.Security.Claims;
using System.Security.Principal;
using System.Threading.Tasks;
using System;
using Newtonsoft.Json.Linq;

namespace Dralaza.Pos.Web.Controllers
{
    /// <summary>
    /// All routes below sit under api/mobile; every action except GetConfig and Login carries
    /// [Authorize].
    /// </summary>
    [Route("api/mobile")]
    public class ReportMobileController : Controller
    {
        private readonly ISalesReportMobileService _service;
        private readonly IUserService _userService;
        private readonly IJwtFactory _jwtFactory;
        private readonly JwtIssuerOptions _jwtOptions;
        private readonly UserManager<User> _manager;
        private readonly PosConfig _posConfig;
        private readonly IMapper _mapper;

        public ReportMobileController(IMapper mapper, ISalesReportMobileService service, IUserService userService, IJwtFactory jwtFactory,
            UserManager<User> manager,
            PosConfig posConfig)
        {
            _mapper = mapper;
            _service = service;
            _userService = userService;
            _jwtFactory = jwtFactory;
            // Issuer options are created here with their default values instead of coming from
            // dependency injection, so every token this controller issues uses those defaults.
            _jwtOptions = new JwtIssuerOptions();
            _manager = manager;
            _posConfig = posConfig;
        }

        /// <summary>
        /// Only fromDate is marked [FromRoute]; the other parameters bind because their names match
        /// the route tokens, so renaming either side stops the value from arriving.
        /// </summary>
        [HttpGet("reports/category/sales/{fromDate}/{toDate}/{categoryId}/{bySalesDay}")]
        [Authorize]
        public SalesCategoryModelMobile Generate([FromRoute] DateTime fromDate, DateTime toDate, Guid categoryId, bool bySalesDay)
        {
            return _service.SalesReporByCategorytMobile(fromDate, toDate, categoryId, bySalesDay);
        }

        [HttpGet("reports/stock/{toDate}")]
        [Authorize]
        public IQueryable<StockReportMobile> GenerateSalesPaymentMethod(DateTime toDate)
        {
            return _service.StockReportMobile(toDate);
        }

        [HttpGet("reports/stock/{StartDate}/{EndDate}/{ProductId}")]
        [Authorize]
        public object StockGraphProduct(DateTime StartDate, DateTime EndDate, Guid ProductId)
        {
            return _service.StockGraphProduct(StartDate, EndDate, ProductId);
        }

        /// <summary>
        /// This and the next overload share a name but differ in route segment count, so each URL
        /// reaches exactly one of them; this one passes null for the filter.
        /// </summary>
        [HttpGet("reports/orders/{fromDate}/{toDate}/{offset}/{limit}/{bySalesDay}")]
        [Authorize]
        public SalesOrderMobileMeta SalesProductGraph([FromRoute] DateTime fromDate, DateTime toDate, int offset, int limit, bool bySalesDay)
        {
            return _service.OrderReportMobile(fromDate, toDate, offset, limit, null, bySalesDay);
        }

        [HttpGet("reports/orders/{fromDate}/{toDate}/{offset}/{limit}/{filter}/{bySalesDay}")]
        [Authorize]
        public SalesOrderMobileMeta SalesProductGraph([FromRoute] DateTime fromDate, DateTime toDate, int offset, int limit, int filter, bool bySalesDay)
        {
            return _service.OrderReportMobile(fromDate, toDate, offset, limit, filter, bySalesDay);
        }

        [HttpGet("reports/count/orders/{fromDate}/{toDate}/{filter}/{bySalesDay}")]
        [Authorize]
        public SalesCategoryModelMobile SalesProductGraph([FromRoute] DateTime fromDate, DateTime toDate, int filter, bool bySalesDay)
        {
            return _service.OrdersCountReport(fromDate, toDate, filter, bySalesDay);
        }

        [HttpGet("pos/config")]
        public object GetConfig()
        {
            return _service.GetConfig();
        }

        [HttpGet("product/categories")]
        [Authorize]
        public object ProductCategories()
        {
            return _service.ProductCategories();
        }

        [HttpGet("table/plans")]
        [Authorize]
        public object GetTablePlans()
        {
            return _service.GetTablePlans();
        }

        [HttpGet("table/plans/{tablePlanId}/tables/status")]
        [Authorize]
        public List<TableFetchMobile> GetTables(Guid tablePlanId)
        {
            return _service.GetTables(tablePlanId);
        }

        /// <summary>
        /// tablePlanId is part of the URL but has no matching parameter; only tableId reaches the
        /// service.
        /// </summary>
        [HttpGet("table/plans/{tablePlanId}/tables/status/mobile/{tableId}")]
        [Authorize]
        public object GetTable(Guid tableId)
        {
            return _service.GetTable(tableId);
        }

        [HttpGet("sales/orders/table/{tableId}/{filter}/{employeeId}")]
        [Authorize]
        public object GetTableOrders(Guid? tableId, int filter, Guid? employeeId)
        {
            return _service.GetTableOrders(tableId, filter, employeeId);
        }

        [HttpGet("sales/orders/{orderId}")]
        [Authorize]
        public object GetTableOrder(Guid orderId)
        {
            return _service.GetTableOrder(orderId);
        }

        /// <summary>
        /// Awaits the asynchronous service call, unlike the other report actions, which return
        /// synchronously.
        /// </summary>
        [HttpGet("reports/sales/stats/{fromDate}/{toDate}/{bySalesDay}")]
        [Authorize]
        public async Task<object> SalesReportFlatMobile([FromRoute] DateTime fromDate, DateTime toDate, bool bySalesDay)
        {
            var salesList = await _service.SalesReportFlatMobile(fromDate, toDate, bySalesDay); ;
            return salesList;
        }
        /// <summary>
        /// Reuses the previous action name on a different route; it is synchronous and returns the
        /// employee report for the given id.
        /// </summary>
        [HttpGet("reports/employee/{id}/{fromDate}/{toDate}/{bySalesDay}")]
        [Authorize]
        public object SalesReportFlatMobile([FromRoute] DateTime fromDate, DateTime toDate, Guid id, bool bySalesDay)
        {
            var salesList = _service.EmployeeReportMobile(fromDate, toDate, id, bySalesDay);
            return salesList;
        }

        [HttpGet("reports/product/sales/{fromDate}/{toDate}/{productId}/{employeeId}/{bySalesDay}")]
        [Authorize]
        public object ProductSalesReport(DateTime fromDate, DateTime toDate, Guid productId, Guid? employeeId, bool bySalesDay)
        {
            return _service.ProductSalesReport(fromDate, toDate, productId, employeeId, bySalesDay);
        }

        [HttpGet("reports/category/sales/{fromDate}/{toDate}/{categoryId}/all/{bySalesDay}")]
        [Authorize]
        public object SalesReporByCategorytMobileWithCategories([FromRoute] DateTime fromDate, DateTime toDate, Guid categoryId, bool bySalesDay)
        {
            return _service.SalesReporByCategorytMobileWithCategories(fromDate, toDate, categoryId, bySalesDay);
        }

        [HttpGet("search/products")]
        [Authorize]
        public object GetProductWithCategories()
        {
            return _service.GetProductWithCategories();
        }

        [HttpGet("search/users")]
        [Authorize]
        public object GetEmployeesWithRoles()
        {
            return _service.GetEmployeesWithRoles();
        }

        /// <summary>
        /// offset and limit arrive in URL order but are passed to the service as limit first, then
        /// offset.
        /// </summary>
        [HttpGet("search/orders/{OrderNumber}/{offset}/{limit}/{startDate}/{endDate}/{bySalesDay}")]
        [Authorize]
        public object GetOrdersByNumber(string OrderNumber, int offset, int limit, DateTime? startDate, DateTime? endDate, bool bySalesDay)
        {
            return _service.GetOrdersByNumber(OrderNumber, limit, offset, startDate, endDate, bySalesDay);
        }
        [HttpGet("backup/database/{key}/{sec}/{filename}/{bname}")]
        [Authorize]
        public object BackupDatabase( string key, string sec, string filename, string bname)
        {
            var path = "";
            // Every character that is not a letter, digit, underscore, hyphen or dot becomes an
            // underscore, which strips path separators; for example "my shop/1" becomes
            // "my_shop_1", then "my_shop_1.sql". A null name becomes empty, giving ".sql".
            filename = Regex.Replace(filename ?? "", @"[^\w\-\.]", "_");
            filename = $"{filename}.sql";
            // Dumps go into a bck subfolder of the current user's application-data folder;
            // CreateDirectory does nothing when the folder already exists.
            var appdatapath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            path = Path.Combine(appdatapath, "bck");
            Directory.CreateDirectory(path);
            // The database host comes from the configured environment selection, not from the
            // request.
            var mhost = ConfigHelper.GetSelectedEnvironment(ConfigHelper.allEnvironments(ConfigHelper.DBHost));

            // Builds a pg_dump command line that writes to the chosen file, then hands it to
            // ShellHelper.Bash with the PostgreSQL install path from the service, the output path
            // and the key, sec, bname and filename route values.
            return ShellHelper.Bash(@"pg_dump.exe -U dralaza --dbname=postgresql://dralaza:DB_PASSWORD@" + mhost + ":5432/dralaza_pos -f \"" + Path.Combine(path, filename) + "\"",
                (string)_service.getInstalledPathPSQL(),
                Path.Combine(path, filename), key, sec, bname, filename);
        }

        [HttpPost("config/postom")]
        [Authorize]
        public object UpdatePosValue([FromBody] POSValue value)
        {
            // Only the Value property of the posted body is forwarded.
            return _service.UpdatePosValue(value.Value);
        }

        [HttpPut("changepassword/{id}/{currentpassword}/{password}/{confirmpassword}")]
        [Authorize]
        public object ChangePassword([FromRoute] Guid id, [FromRoute] string currentpassword, [FromRoute] string password, [FromRoute] string confirmpassword, [FromQuery(Name = "lang")] string lang)
        {
            // The user service changes the password first; the new password is then used to sign
            // in again, so the caller receives a fresh token.
            var usr = _userService.ChangePassword(id, currentpassword, password, confirmpassword);
            // Pin is left unset here; with a null Pin, GetClaimsIdentity checks the username
            // against the new password.
            var u = new UserModel()
            {
                Username = usr.UserName,
                Password = password
            };

            // A null Key means the new password did not verify.
            var identity = GetClaimsIdentity(u).Result;
            // The lang query value takes precedence; without it the configured language code
            // selects the message translation.
            var cuLang = lang ?? _posConfig.LanguageCode;

            if (identity.Key == null)
                throw new DralazaPosBadRequestException(_posConfig.Localizator.Get("PIN-i nuk eshte i sakt", cuLang));

            var encToken = TokenHelper.GenerateJwt(identity.Key, _jwtFactory, identity.Value.UserName, _jwtOptions,
                new JsonSerializerSettings { Formatting = Formatting.Indented }).Result;

            // Same response shape as Login, but Username is the stored UserName rather than the
            // lowercased normalized name, and no role restriction applies.
            var rez = new
            {
                usr = JObject.Parse(encToken),
                user = new
                {
                    Id = identity.Value.Id,
                    Username = identity.Value.UserName,
                    Role = _userService.RoleUser(identity.Value),
                    EmployeeId = _userService.GetEmployeeByUserId(identity.Value.Id)?.Id
                },
                Config = _service.GetConfig()
            };

            return new OkObjectResult(rez);
        }
        /// <summary>
        /// Returns the built identity paired with its user, or a pair of two nulls when nothing
        /// matches; callers test only Key for null.
        /// </summary>
        private async Task<KeyValuePair<ClaimsIdentity, User>> GetClaimsIdentity(UserModel credentials)
        {

            // The PIN is tried first and takes the first user the search returns; if none is
            // found, control falls through to the username and password check, which runs only
            // when both are non-empty.
            if (credentials.Pin != null)
            {
                var user = _userService.Search(credentials.Pin).Result.FirstOrDefault();
                if (user != null)
                    return await Task.FromResult(new KeyValuePair<ClaimsIdentity, User>(new ClaimsIdentity(new GenericIdentity(user.UserName, "Token"), GetClaimList(user)),user));
            }

            if (!credentials.Username.IsNullOrEmpty() && !credentials.Password.IsNullOrEmpty())
            {
                // get the user to verify
                var userToVerify = await _manager.FindByNameAsync(credentials.Username);

                // An unknown username ends here with the null pair.
                if (userToVerify == null) return await Task.FromResult(new KeyValuePair<ClaimsIdentity, User>(null,null)); ;

                // A wrong password leaves this block and reaches the final null pair.
                if (await _manager.CheckPasswordAsync(userToVerify, credentials.Password))
                    return await Task.FromResult(new KeyValuePair<ClaimsIdentity, User>(new ClaimsIdentity(new GenericIdentity(userToVerify.UserName, "Token"), GetClaimList(userToVerify)), userToVerify)); ;
            }

            // Credentials are invalid, or account doesn't exist
            return await Task.FromResult(new KeyValuePair<ClaimsIdentity, User>(null, null));
        }

        /// <summary>
        /// Copies each role claim returned by the service as a type and value claim, then appends
        /// the user's id under pos/userId so the token carries it.
        /// </summary>
        private List<Claim> GetClaimList(User user)
        {
            var claims = new List<Claim>();

            var ruc = _service.getUserRoleAndClaims(user);
            var role = ruc.Item1;
            var roleclaims = ruc.Item2;
            foreach (var rc in roleclaims)
            {
                claims.Add(new Claim(rc.ClaimType, rc.ClaimValue));
            }
            claims.Add(new Claim("pos/userId", user.Id.ToString()));

            return claims;
        }

        /// <summary>
        /// Anonymous entry point that issues the token the [Authorize] actions require.
        /// </summary>
        [HttpPost("login")]
        public object Login([FromBody] UserModel credentials, [FromQuery(Name = "lang")] string lang)
        {            
            // Invalid model state returns 400 before any user lookup happens.
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            var identity = GetClaimsIdentity(credentials).Result;
            if (identity.Key == null)
            {
                var cuLang = lang ?? _posConfig.LanguageCode;
                throw new DralazaPosBadRequestException(_posConfig.Localizator.Get("PIN-i nuk eshte i sakt", cuLang));
            }

            // The token is signed before the role check but is returned only if the role passes.
            var encToken = TokenHelper.GenerateJwt(identity.Key, _jwtFactory, identity.Value.UserName, _jwtOptions,
                new JsonSerializerSettings { Formatting = Formatting.Indented }).Result;

            var role = _userService.RoleUser(identity.Value);
            // ToLower makes the comparison case-insensitive; only admin, manager and depoist may
            // use the reporting client, and others get a localized bad request.
            if (!(new List<String> { "admin", "manager", "depoist" }).Contains(role.ToLower()))
            {

                var cuLang = lang ?? _posConfig.LanguageCode;
                throw new DralazaPosBadRequestException(_posConfig.Localizator.Get("Ju nuk keni qasje ne Raportom", cuLang));
            }

            // usr holds the parsed token JSON, so it is sent as a nested object rather than an
            // escaped string; Config adds the same data GetConfig returns.
            var rez = new
            {
                usr = JObject.Parse(encToken),
                user = new
                {
                    Id = identity.Value.Id,
                    Username = identity.Value.NormalizedUserName.ToLower(),
                    Role = role,
                    EmployeeId = _userService.GetEmployeeByUserId(identity.Value.Id)?.Id
                },
                Config = _service.GetConfig()
            };

            return new OkObjectResult(rez);
        }

    }
}
