using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.Extensions.Options;
using Microsoft.IdentityModel.Tokens;
using Newtonsoft.Json;

namespace Dralaza.Pos.Security
{
    /// <summary>
    /// Who issues the tokens, for whom, for how long and with which key.
    /// </summary>
    public class JwtIssuerOptions
    {
        public string Issuer { get; set; } = "DralazaPos";
        public string Audience { get; set; } = "DralazaPos";
        public DateTime IssuedAt => DateTime.UtcNow;
        public DateTime NotBefore => DateTime.UtcNow;
        public TimeSpan ValidFor { get; set; } = TimeSpan.FromDays(1);
        public DateTime Expiration => IssuedAt.Add(ValidFor);
        public SigningCredentials SigningCredentials { get; set; }
    }

    /// <summary>Makes the signed token for a signed-in user.</summary>
    public interface IJwtFactory
    {
        Task<string> GenerateEncodedToken(string userName, ClaimsIdentity identity);
    }

    public class JwtFactory : IJwtFactory
    {
        private readonly JwtIssuerOptions _options;

        public JwtFactory(IOptions<JwtIssuerOptions> options)
        {
            _options = options.Value;
        }

        /// <summary>
        /// The token names the user (sub), carries a fresh id and the issue time, and every claim
        /// of the identity: the user id and the role's permissions.
        /// </summary>
        public Task<string> GenerateEncodedToken(string userName, ClaimsIdentity identity)
        {
            var claims = new List<Claim>
            {
                new Claim(JwtRegisteredClaimNames.Sub, userName),
                new Claim(JwtRegisteredClaimNames.Jti, Guid.NewGuid().ToString()),
                new Claim(JwtRegisteredClaimNames.Iat, new DateTimeOffset(_options.IssuedAt).ToUnixTimeSeconds().ToString(), ClaimValueTypes.Integer64)
            }.Concat(identity.Claims);

            var token = new JwtSecurityToken(_options.Issuer, _options.Audience, claims, _options.NotBefore, _options.Expiration, _options.SigningCredentials);
            return Task.FromResult(new JwtSecurityTokenHandler().WriteToken(token));
        }
    }

    public static class TokenHelper
    {
        /// <summary>
        /// The token as the clients read it: { id, auth_token, expires_in } in JSON.
        /// </summary>
        public static async Task<string> GenerateJwt(ClaimsIdentity identity, IJwtFactory jwtFactory, string userName,
            JwtIssuerOptions jwtOptions, JsonSerializerSettings serializerSettings)
        {
            var response = new
            {
                id = identity.Claims.Single(c => c.Type == "pos/userId").Value,
                auth_token = await jwtFactory.GenerateEncodedToken(userName, identity),
                expires_in = (int)jwtOptions.ValidFor.TotalSeconds
            };
            return JsonConvert.SerializeObject(response, serializerSettings);
        }
    }
}
