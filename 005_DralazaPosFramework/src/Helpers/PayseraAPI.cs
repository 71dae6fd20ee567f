using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Dralaza.Pos.Framework.Helpers
{
    /// <summary>
    /// Client of the Paysera checkout service at the configured base URL: opens an order with its
    /// lines for a table's spot, reads and deletes it, and looks up a spot by its identifier. The
    /// merchant id and (stored encrypted) key sign every call.
    /// </summary>
    public class PayseraAPI
    {
        private readonly string _key;
        private readonly string _secret;
        private readonly string _url;
        private readonly string _spotId;

        private PayseraAPI(string key, string secret, string url, string spotId)
        {
            _key = key;
            _secret = SecretBox.Open(secret);
            _url = url;
            _spotId = spotId;
        }

        public static PayseraAPI Instance() => new PayseraAPI(null, null, null, null);

        public static PayseraAPI Instance(string key, string secret, string url, string spotId = null) => new PayseraAPI(key, secret, url, spotId);

        /// <summary>The form in which the merchant key is stored.</summary>
        public string encrypt(string value) => SecretBox.Encrypt(value);

        /// <summary>
        /// Opens an order for code/id with lines (name, quantity, price, discount) at spotId;
        /// gives back the provider's id of the order.
        /// </summary>
        public string createOrderWithTransaction(string code, Guid id, double total, List<Tuple<string, double, double, double>> items, DateTime date, string spotId)
        {
            var reply = JObject.Parse(Send(HttpMethod.Post, "orders", new
            {
                code,
                order_id = id,
                total,
                date,
                spot_id = spotId ?? _spotId,
                items = items.Select(i => new { name = i.Item1, quantity = i.Item2, price = i.Item3, discount = i.Item4 })
            }));
            return (string)reply["id"];
        }

        /// <summary>The provider's record of the order, as JSON text with its "status".</summary>
        public dynamic getTransactionData(string transactionId) => Send(HttpMethod.Get, $"orders/{transactionId}", null);

        public object deleteOrder(string transactionId) => Send(HttpMethod.Delete, $"orders/{transactionId}", null);

        /// <summary>The provider's id of the spot (table) with this identifier code.</summary>
        public string getSpotInfo(string identifier) =>
            (string)JObject.Parse(Send(HttpMethod.Get, $"spots?identifier={Uri.EscapeDataString(identifier)}", null))["id"];

        private string Send(HttpMethod method, string path, object body) =>
            JsonHttp.Send(method, JsonHttp.Join(_url, path), body, false, new[]
            {
                new KeyValuePair<string, string>("Authorization", "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes($"{_key}:{_secret}")))
            });
    }
}
