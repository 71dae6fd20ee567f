using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Dralaza.Pos.Framework.Helpers
{
    /// <summary>
    /// The HTTP and JSON plumbing that the outside-service clients share: one blocking call that
    /// sends an optional JSON body and gives back the body text, logging both when asked to.
    /// </summary>
    internal static class JsonHttp
    {
        internal static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        internal static string Send(HttpMethod method, string url, object body, bool writeLogs, IEnumerable<KeyValuePair<string, string>> headers = null)
        {
            using var request = new HttpRequestMessage(method, url);
            if (body != null)
                request.Content = new StringContent(body as string ?? JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            foreach (var header in headers ?? Array.Empty<KeyValuePair<string, string>>())
                if (header.Value != null) request.Headers.TryAddWithoutValidation(header.Key, header.Value);

            using var response = Client.Send(request);
            var text = response.Content.ReadAsStringAsync().Result;
            if (writeLogs) Log($"{method} {url} -> {(int)response.StatusCode} {text}");
            return text;
        }

        /// <summary>
        /// Sends the call and reads the reply as a JSON object; a failed connection or a reply that
        /// is not JSON gives { status: false, message } so that callers can report it.
        /// </summary>
        internal static JObject SendForObject(HttpMethod method, string url, object body, bool writeLogs, IEnumerable<KeyValuePair<string, string>> headers = null)
        {
            try
            {
                return JObject.Parse(Send(method, url, body, writeLogs, headers));
            }
            catch (Exception ex) when (ex is HttpRequestException || ex is JsonException || ex is TaskCanceledException)
            {
                if (writeLogs) Log($"{method} {url} failed: {ex.Message}");
                return new JObject { ["status"] = false, ["message"] = ex.Message };
            }
        }

        internal static string Join(string baseUrl, string path) => (baseUrl ?? "").TrimEnd('/') + "/" + path.TrimStart('/');

        private static void Log(string line)
        {
            try { File.AppendAllText(Path.Combine(Path.GetTempPath(), "dralaza-pos-api.log"), $"{DateTime.Now:O} {line}{Environment.NewLine}"); }
            catch (IOException) { }
        }
    }
}
