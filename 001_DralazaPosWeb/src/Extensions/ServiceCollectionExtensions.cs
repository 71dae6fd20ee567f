/*
 * Sets up the web app's dependency injection and its sign-in and permission checks. Repositories
 * and services are found by reflection. Each concrete, non-generic class whose name ends in the
 * suffix is registered per request under its matching interface, and classes without one are
 * skipped. The Rabbit listener is a singleton that UseRabbitListener creates at startup. Token
 * issuing (JwtFactory, through IOptions) and bearer validation take the issuer and audience from
 * the same JwtIssuerOptions defaults and use the same key, so a token issued here passes
 * validation here. Authorization policies are built from the policy names found on Authorize
 * attributes in the web assembly.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Security.Claims;
using Dralaza.Pos.Data;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Security;
using Dralaza.Pos.Services;
using Dralaza.Pos.Web.Server;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Identity;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.IdentityModel.Tokens;

namespace Dralaza.Pos.Web.Extensions
{
    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// The order is the rank. The policy for the level at index k is met by any level from k
        /// upward, so "read" accepts read, write or delete, while "delete" accepts only delete.
        /// </summary>
        private static readonly string[] Levels = { "read", "write", "delete" };

        /// <summary>Every repository, under the interface named after it (XRepository as IXRepository).</summary>
        public static IServiceCollection RegisterRepositories(this IServiceCollection services) =>
            services.RegisterByName(typeof(PosDbContext).Assembly, "Repository");

        /// <summary>Every service, under the interface named after it, and an HttpClient for the controllers.</summary>
        public static IServiceCollection RegisterServices(this IServiceCollection services)
        {
            // GetRequiredService throws when the client is resolved and no IHttpClientFactory is
            // registered.
            services.AddTransient(s => s.GetRequiredService<System.Net.Http.IHttpClientFactory>().CreateClient());
            return services.RegisterByName(typeof(SalesOrderService).Assembly, "Service");
        }

        public static IServiceCollection RegisterRabbitMQ(this IServiceCollection services) =>
            services.AddSingleton<IRabbitListener, RabbitListener>();

        /// <summary>Starts answering the broker's requests (the listener connects when it is made).</summary>
        public static IApplicationBuilder UseRabbitListener(this IApplicationBuilder app)
        {
            // Resolving the singleton is what builds it. The container keeps the instance, so
            // dropping the returned reference does not end it.
            app.ApplicationServices.GetRequiredService<IRabbitListener>();
            return app;
        }

        /// <summary>
        /// Identity over the POS context, JWT bearer tokens signed with the given key, and one policy
        /// per area and level ("products.read"): a role's pos/permission claim for that level or a
        /// higher one of the same area grants it (delete over write over read).
        /// </summary>
        public static IServiceCollection AddAuthenticationAndAuthorization(this IServiceCollection services, IConfiguration configuration, SymmetricSecurityKey signingKey)
        {
            // This default instance supplies only Issuer and Audience, so the options below and
            // the bearer validation get the same values.
            var issuer = new JwtIssuerOptions();
            services.Configure<JwtIssuerOptions>(options =>
            {
                options.Issuer = issuer.Issuer;
                options.Audience = issuer.Audience;
                // HMAC-SHA256 over the same key given to IssuerSigningKey below, so a token signed
                // with any other key fails validation.
                options.SigningCredentials = new SigningCredentials(signingKey, SecurityAlgorithms.HmacSha256);
            });
            services.AddSingleton<IJwtFactory, JwtFactory>();

            services.AddAuthentication(options =>
            {
                options.DefaultAuthenticateScheme = JwtBearerDefaults.AuthenticationScheme;
                options.DefaultChallengeScheme = JwtBearerDefaults.AuthenticationScheme;
            }).AddJwtBearer(options =>
            {
                options.ClaimsIssuer = issuer.Issuer;
                options.SaveToken = true;
                // Tokens without exp are accepted. Tokens with one are rejected from the exact
                // expiry instant, because ClockSkew zero removes the default grace period.
                options.TokenValidationParameters = new TokenValidationParameters
                {
                    ValidateIssuer = true,
                    ValidIssuer = issuer.Issuer,
                    ValidateAudience = true,
                    ValidAudience = issuer.Audience,
                    ValidateIssuerSigningKey = true,
                    IssuerSigningKey = signingKey,
                    RequireExpirationTime = false,
                    ValidateLifetime = true,
                    ClockSkew = TimeSpan.Zero
                };
            });

            // Identity core only, with no cookie scheme. Passwords need at least 4 characters of
            // any kind, and users and roles are stored through PosDbContext.
            services.AddIdentityCore<User>(options =>
                {
                    options.Password.RequireDigit = false;
                    options.Password.RequireLowercase = false;
                    options.Password.RequireUppercase = false;
                    options.Password.RequireNonAlphanumeric = false;
                    options.Password.RequiredLength = 4;
                })
                .AddRoles<Role>()
                .AddEntityFrameworkStores<PosDbContext>()
                .AddDefaultTokenProviders();

            services.AddAuthorization(options =>
            {
                // GetMethods returns only public methods. Policy names without a dot are ignored
                // here, and the area is everything before the last dot: "products.read" gives
                // "products", "pos.products.write" gives "pos.products". Distinct keeps one entry
                // per area.
                var areas = typeof(Startup).Assembly.GetTypes()
                    .SelectMany(t => t.GetCustomAttributes<Microsoft.AspNetCore.Authorization.AuthorizeAttribute>()
                        .Concat(t.GetMethods().SelectMany(m => m.GetCustomAttributes<Microsoft.AspNetCore.Authorization.AuthorizeAttribute>())))
                    .Select(a => a.Policy).Where(p => p != null && p.Contains('.'))
                    .Select(p => p.Substring(0, p.LastIndexOf('.'))).Distinct();
                foreach (var area in areas)
                    for (var level = 0; level < Levels.Length; level++)
                    {
                        // For area "products" and level 1 (write), the granting values are the
                        // AreaAccessLevel claims for write and delete.
                        var granting = Levels.Skip(level).Select(l => ApplicationClaims.AreaAccessLevel(area, l)).ToArray();
                        // RequireClaim with several values passes when the user has a Permission
                        // claim equal to any one of them.
                        options.AddPolicy(ApplicationClaims.AreaAccessLevel(area, Levels[level]),
                            policy => policy.RequireClaim(ApplicationClaims.Permission, granting));
                    }
            });
            return services;
        }

        private static IServiceCollection RegisterByName(this IServiceCollection services, Assembly assembly, string suffix)
        {
            foreach (var type in assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract && !t.IsGenericType && t.Name.EndsWith(suffix)))
            {
                // The interface name must match exactly: SalesOrderService is registered as
                // ISalesOrderService, and a class whose interfaces are named otherwise is not
                // registered.
                var contract = type.GetInterfaces().FirstOrDefault(i => i.Name == "I" + type.Name);
                if (contract != null) services.AddScoped(contract, type);
            }
            return services;
        }
    }
}
