// Stand-in for Tiny.RestClient (not served here): a client for one server address whose requests
// take headers and a JSON body and are sent with HttpClient.
using System.Text;
using Newtonsoft.Json;

namespace Tiny.RestClient
{
    public class TinyRestClient
    {
        private readonly HttpClient _httpClient;
        private readonly string _serverAddress;

        public TinyRestClient(HttpClient httpClient, string serverAddress)
        {
            _httpClient = httpClient;
            _serverAddress = serverAddress ?? "";
        }

        public Request NewRequest(HttpMethod method, string route = null) =>
            new Request(_httpClient, method, _serverAddress.TrimEnd('/') + "/" + (route ?? "").TrimStart('/'));

        public class Request
        {
            private readonly HttpClient _httpClient;
            private readonly HttpRequestMessage _message;

            internal Request(HttpClient httpClient, HttpMethod method, string url)
            {
                _httpClient = httpClient;
                _message = new HttpRequestMessage(method, url);
            }

            public Request AddHeader(string key, string value)
            {
                _message.Headers.TryAddWithoutValidation(key, value);
                return this;
            }

            public Request AddContent<T>(T content)
            {
                _message.Content = new StringContent(JsonConvert.SerializeObject(content), Encoding.UTF8, "application/json");
                return this;
            }

            public Task<HttpResponseMessage> ExecuteAsHttpResponseMessageAsync(CancellationToken cancellationToken = default) =>
                _httpClient.SendAsync(_message, cancellationToken);
        }
    }
}
