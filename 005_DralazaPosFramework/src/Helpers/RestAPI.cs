using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace Dralaza.Pos.Framework.Helpers
{
    /// <summary>
    /// Calls an outside service that a product is set up to notify (its base URL, path, method,
    /// body and headers come from the product's settings) and gives back the reply's body.
    /// </summary>
    public class RestAPI
    {
        private readonly bool _writeLogs;

        private RestAPI(bool writeLogs)
        {
            _writeLogs = writeLogs;
        }

        public static RestAPI Instance(bool writeLogs) => new RestAPI(writeLogs);

        /// <summary>
        /// Sends data to baseUrl + uri. With setContentTypeJson the body is sent as JSON, with
        /// contentTypeIgnore as plain text; closeConnection asks the server to close afterwards.
        /// </summary>
        public string Result(string baseUrl, string uri, string method, string data, List<Tuple<string, string>> headers,
            bool setContentTypeJson, bool contentTypeIgnore, bool closeConnection)
        {
            using var request = new HttpRequestMessage(new HttpMethod(string.IsNullOrWhiteSpace(method) ? "GET" : method.ToUpperInvariant()),
                string.IsNullOrEmpty(uri) ? baseUrl : JsonHttp.Join(baseUrl, uri));
            if (!string.IsNullOrEmpty(data) && request.Method != HttpMethod.Get)
                request.Content = new StringContent(data, Encoding.UTF8, setContentTypeJson || !contentTypeIgnore ? "application/json" : "text/plain");
            foreach (var header in headers ?? new List<Tuple<string, string>>())
                if (!request.Headers.TryAddWithoutValidation(header.Item1, header.Item2))
                    request.Content?.Headers.TryAddWithoutValidation(header.Item1, header.Item2);
            request.Headers.ConnectionClose = closeConnection;
            using var response = JsonHttp.Client.Send(request);
            var text = response.Content.ReadAsStringAsync().Result;
            if (_writeLogs) Console.WriteLine($"{request.Method} {request.RequestUri} -> {(int)response.StatusCode}");
            return text;
        }
    }
}
