using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json.Linq;

namespace Dralaza.Pos.Framework.Helpers
{
    /// <summary>
    /// Client of the Swinto payment-request service at the configured base URL. A call uses the
    /// token it is given, or first asks the auth URL for one with the client id and (stored
    /// encrypted) secret; every answer hands the token back so the caller can keep it.
    /// </summary>
    public class SwintoAPI
    {
        private readonly string _clientId;
        private readonly string _clientSecret;
        private readonly string _url;
        private readonly string _authUrl;
        private readonly string _spotId;
        private string _token;

        private SwintoAPI(string clientId, string clientSecret, string url, string authUrl, string spotId, string token)
        {
            _clientId = clientId;
            _clientSecret = SecretBox.Open(clientSecret);
            _url = url;
            _authUrl = authUrl;
            _spotId = spotId;
            _token = token;
        }

        public static SwintoAPI Instance() => new SwintoAPI(null, null, null, null, null, null);

        public static SwintoAPI Instance(string clientId, string clientSecret, string url, string authUrl, string spotId, string token) =>
            new SwintoAPI(clientId, clientSecret, url, authUrl, spotId, token);

        /// <summary>The form in which the client secret is stored.</summary>
        public string encrypt(string value) => SecretBox.Encrypt(value);

        /// <summary>
        /// Asks for payment of code/id with lines (name, quantity, price, discount, line id);
        /// gives back (token, provider's id of the request).
        /// </summary>
        public Tuple<string, string> createPaymenRequest(string code, Guid id, double total, List<Tuple<string, double, double, double, Guid>> items)
        {
            var reply = JObject.Parse(Send(HttpMethod.Post, "payment-requests", new
            {
                code,
                order_id = id,
                total,
                spot_id = _spotId,
                items = items.Select(i => new { name = i.Item1, quantity = i.Item2, price = i.Item3, discount = i.Item4, id = i.Item5 })
            }));
            return Tuple.Create(_token, (string)reply["id"]);
        }

        /// <summary>Gives back (token, the provider's record of the request as JSON text).</summary>
        public Tuple<string, string> getTransactionDetails(string transactionId)
        {
            var body = Send(HttpMethod.Get, $"payment-requests/{transactionId}", null);
            return Tuple.Create(_token, body);
        }

        private string Send(HttpMethod method, string path, object body)
        {
            if (string.IsNullOrEmpty(_token))
                _token = (string)JObject.Parse(JsonHttp.Send(HttpMethod.Post, JsonHttp.Join(_authUrl, "token"),
                    new { client_id = _clientId, client_secret = _clientSecret }, false))["access_token"];
            return JsonHttp.Send(method, JsonHttp.Join(_url, path), body, false,
                new[] { new KeyValuePair<string, string>("Authorization", "Bearer " + _token) });
        }
    }
}
