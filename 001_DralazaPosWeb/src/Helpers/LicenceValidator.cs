using System;
using System.Net.Http;
using System.Threading.Tasks;
using Standard.Licensing;

namespace Dralaza.Pos.Web.Helpers
{
    /// <summary>
    /// Checks the device's licence: it must be readable, unexpired and signed by the vendor's key.
    /// No vendor key ships with this build, so no licence validates here. A new licence is asked
    /// of the licence server that the settings name.
    /// </summary>
    public class LicenceValidator
    {
        public const string Valid = "VALIDLICENCE";

        // The vendor's public key (base64). None ships with this build.
        private const string PublicKey = "";

        private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        /// <summary>(valid, message) for the stored licence.</summary>
        public (bool, string) ValidateLicence()
        {
            var result = ValidateTextLicence(ConfigHelper.GetLicence(), false);
            return (result == Valid, result);
        }

        /// <summary>"VALIDLICENCE", or what is wrong with the given licence text.</summary>
        public string ValidateTextLicence(string licence, bool ignoreExpiry)
        {
            if (string.IsNullOrWhiteSpace(licence)) return "No licence is installed on this device";
            License parsed;
            try
            {
                parsed = License.Load(licence);
            }
            catch (Exception)
            {
                return "The licence cannot be read";
            }
            if (!ignoreExpiry && parsed.Expiration < DateTime.UtcNow) return "The licence has expired";
            if (!parsed.VerifySignature(PublicKey)) return "The licence signature is not valid";
            return Valid;
        }

        /// <summary>
        /// Asks the licence server for this device's licence and stores what it gives. (got an
        /// answer, a new licence was stored); a refusal or no answer gives (false, false).
        /// </summary>
        public async Task<(bool, bool)> CheckMyLicenceAsync()
        {
            if (string.IsNullOrWhiteSpace(ConfigHelper.LicenceServer)) return (false, false);
            try
            {
                var response = await Client.GetAsync($"{ConfigHelper.LicenceServer.TrimEnd('/')}/licence/{Uri.EscapeDataString(ConfigHelper.DeviceId ?? "")}");
                if (!response.IsSuccessStatusCode) return (true, false);
                var licence = await response.Content.ReadAsStringAsync();
                if (ValidateTextLicence(licence, false) != Valid) return (true, false);
                return (true, ConfigHelper.SetLicence(licence));
            }
            catch (Exception ex) when (ex is HttpRequestException || ex is TaskCanceledException)
            {
                return (false, false);
            }
        }

        /// <summary>Takes the integration ids from a valid licence's attributes.</summary>
        public void SetIntegrationParams()
        {
            if (!ValidateLicence().Item1) return;
            var attributes = License.Load(ConfigHelper.GetLicence()).AdditionalAttributes;
            ConfigHelper.IntegrationId = attributes.Get("IntegrationId") ?? ConfigHelper.IntegrationId;
            if (Guid.TryParse(attributes.Get("OrganizationalUnitId"), out var unit)) ConfigHelper.OrganizationalUnitId = unit;
            if (Guid.TryParse(attributes.Get("TenantId"), out var tenant)) ConfigHelper.TenantId = tenant;
        }
    }
}
