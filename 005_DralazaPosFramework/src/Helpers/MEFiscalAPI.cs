using System.Collections.Generic;
using System.Net.Http;

namespace Dralaza.Pos.Framework.Helpers
{
    /// <summary>
    /// Client of the Montenegrin fiscal web service (mojafirma.me). The operator is named by its
    /// card code and token; replies are the service's JSON objects (the fiscalized bill for a sale).
    /// </summary>
    public class MEFiscalAPI
    {
        private readonly bool _writeLogs;

        private MEFiscalAPI(bool writeLogs)
        {
            _writeLogs = writeLogs;
        }

        public static MEFiscalAPI Instance(bool writeLogs) => new MEFiscalAPI(writeLogs);

        public dynamic Sell(string baseUrl, string apiCode, string apiToken, object form) =>
            Call(JsonHttp.Join(baseUrl, "sell"), apiCode, apiToken, form);

        /// <summary>Deposits the cash the shift starts with.</summary>
        public dynamic DepositCASH(string baseUrl, string apiCode, string apiToken, double amount) =>
            Call(JsonHttp.Join(baseUrl, "deposit"), apiCode, apiToken, new { amount });

        private dynamic Call(string url, string apiCode, string apiToken, object body) =>
            JsonHttp.SendForObject(HttpMethod.Post, url, body, _writeLogs, new[]
            {
                new KeyValuePair<string, string>("X-User-Card", apiCode),
                new KeyValuePair<string, string>("Authorization", apiToken == null ? null : "Bearer " + apiToken)
            });
    }
}
