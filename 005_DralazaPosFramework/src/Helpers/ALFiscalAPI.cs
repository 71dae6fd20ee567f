using System;
using System.Collections.Generic;
using System.Net.Http;
using Newtonsoft.Json.Linq;

namespace Dralaza.Pos.Framework.Helpers
{
    /// <summary>
    /// Client of the Albanian fiscal web service (fature.al). Every call goes to the base URL the
    /// caller gives (the fiscal printer's DynamicPath, else the service's own address) with the
    /// employee's API token as bearer, and answers the service's JSON reply, whose "status" tells
    /// whether it was accepted.
    /// </summary>
    public class ALFiscalAPI
    {
        private readonly string _version;
        private readonly bool _writeLogs;

        private ALFiscalAPI(string version, bool writeLogs)
        {
            _version = version;
            _writeLogs = writeLogs;
        }

        public static ALFiscalAPI Instance(string version, bool writeLogs) => new ALFiscalAPI(version, writeLogs);

        public dynamic CreateInvoice(string baseUrl, string apiToken, object invoice) =>
            Call(HttpMethod.Post, JsonHttp.Join(baseUrl, "invoices"), apiToken, invoice);

        public dynamic CreateCopyOfInvoice(string baseUrl, string apiToken, Guid salesOrderId) =>
            Call(HttpMethod.Post, JsonHttp.Join(baseUrl, $"invoices/{salesOrderId}/copy"), apiToken, new { });

        public dynamic CancelInvoice(string baseUrl, string apiToken, Guid salesOrderId) =>
            Call(HttpMethod.Post, JsonHttp.Join(baseUrl, $"invoices/{salesOrderId}/cancel"), apiToken, new { });

        /// <summary>Registers the cash the shift starts with; true when the service accepts it.</summary>
        public bool OpenBalance(string baseUrl, string apiToken, double amount) =>
            Status(Call(HttpMethod.Post, JsonHttp.Join(baseUrl, "cash-balance/open"), apiToken, new { amount }));

        /// <summary>Closes the shift's cash balance; true when the service accepts it.</summary>
        public bool CloseBalance(string baseUrl, string apiToken) =>
            Status(Call(HttpMethod.Post, JsonHttp.Join(baseUrl, "cash-balance/close"), apiToken, new { }));

        /// <summary>
        /// Registers an operator at the fiscal device (port) and gives back the credentials the
        /// service issues for the operator.
        /// </summary>
        public ALFiscalUser CreateUser(string name, string port, string baseUrl)
        {
            JObject reply = Call(HttpMethod.Post, JsonHttp.Join(baseUrl, "users"), null, new { name, port });
            return new ALFiscalUser
            {
                status = Status(reply),
                message = (string)reply["message"],
                api_token = (string)reply["api_token"] ?? "",
                api_code = (string)reply["api_code"] ?? ""
            };
        }

        private JObject Call(HttpMethod method, string url, string apiToken, object body) =>
            JsonHttp.SendForObject(method, url, body, _writeLogs, new[]
            {
                new KeyValuePair<string, string>("Authorization", apiToken == null ? null : "Bearer " + apiToken),
                new KeyValuePair<string, string>("X-Api-Version", _version)
            });

        private static bool Status(JObject reply) => reply["status"]?.Type == JTokenType.Boolean && (bool)reply["status"];
    }

    /// <summary>The service's answer to an operator registration.</summary>
    public class ALFiscalUser
    {
        public bool status { get; set; }
        public string message { get; set; }
        public string api_token { get; set; }
        public string api_code { get; set; }
    }
}
