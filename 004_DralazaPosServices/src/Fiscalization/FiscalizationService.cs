/*
 * Serializes a coupon to JSON, posts it to the service's /coupons endpoint and returns the reply
 * body as text. The address is fixed at construction, either from the argument or else from the
 * environment variable.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Dralaza.Pos.Fiscalization.Services
{
    /// <summary>
    /// Reports printed coupons to the fiscalization service at the given address, or else at the
    /// DRALAZA_FISCALIZATION_URL setting; answers the service's reply.
    /// </summary>
    public class FiscalizationService
    {
        /// <summary>
        /// Static, so all instances share one client; each post times out after 30 seconds.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        private readonly string _address;

        public FiscalizationService(string address)
        {
            // An empty or blank value is accepted here and rejected only when sending.
            _address = address ?? Environment.GetEnvironmentVariable("DRALAZA_FISCALIZATION_URL");
        }

        public async Task<string> SendPosCouponAsync(PosCoupon coupon)
        {
            if (string.IsNullOrWhiteSpace(_address))
                throw new InvalidOperationException("No fiscalization service address is set");

            var content = new StringContent(JsonConvert.SerializeObject(coupon), Encoding.UTF8, "application/json");
            var response = await Client.PostAsync(_address.TrimEnd('/') + "/coupons", content);
            // A non-success status throws, so an error body is never returned as a result.
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStringAsync();
        }
    }
}
