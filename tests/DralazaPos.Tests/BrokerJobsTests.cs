using System.Collections.Concurrent;
using System.Net;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;
using Dralaza.Pos.Web.Helpers;
using RabbitMQ.Client;
using RabbitMQ.Client.Events;
using Xunit;
using static DralazaPos.Tests.PosApp;

namespace DralazaPos.Tests
{
    /// <summary>
    /// The RabbitMQ request listener (J68) against the local broker, and stock on another POS
    /// server (J36) against a second instance of the program on 127.0.0.1:5000.
    /// </summary>
    [Collection(nameof(PosApp))]
    public class BrokerJobsTests
    {
        private readonly PosApp _app;

        public BrokerJobsTests(PosApp app)
        {
            _app = app;
        }

        [Fact]
        public void J68_each_kind_of_broker_request_gets_its_reply()
        {
            var lines = File.ReadAllLines(ConfigHelper.ConfigPath);
            var fields = lines[0].Split(';');
            // Only the fifth and seventh semicolon-separated fields of the first line are changed.
            // The other lines are copied unchanged.
            fields[4] = "true";
            fields[6] = "127.0.0.1";
            var settings = Path.Combine(Path.GetTempPath(), "dralaza-broker-test", "posconfig.txt");
            Directory.CreateDirectory(Path.GetDirectoryName(settings));
            File.WriteAllLines(settings, new[] { string.Join(";", fields) }.Concat(lines.Skip(1)));
            var licence = Path.Combine(Path.GetDirectoryName(settings), "licence.xml");
            File.WriteAllText(licence, "<License />");
            // The copy is written and the variable set before StartAnother runs, so the listening
            // instance starts with these settings.
            Environment.SetEnvironmentVariable("DRALAZA_POS_CONFIG", settings);
            try
            {
                using var listening = StartAnother(WebPort + 2);
                using var connection = new ConnectionFactory { HostName = "127.0.0.1", UserName = "guest", Password = "guest" }.CreateConnection();
                using var channel = connection.CreateModel();
                var replyQueue = channel.QueueDeclare().QueueName;
                var replies = new BlockingCollection<(string Id, JsonElement Body)>();
                var consumer = new EventingBasicConsumer(channel);
                // Clone gives an element that stays usable apart from the parsed document. Replies
                // are keyed by correlation id so Ask can match them.
                consumer.Received += (_, e) => replies.Add((e.BasicProperties.CorrelationId, JsonDocument.Parse(Encoding.UTF8.GetString(e.Body.ToArray())).RootElement.Clone()));
                // Auto-acknowledge is on, so each reply is acked as soon as it is delivered.
                channel.BasicConsume(replyQueue, true, consumer);

                // Ask publishes to the default exchange with routing key rpc_queue and blocks up
                // to 20 seconds for one reply. Requests go one at a time, so a late reply to an
                // earlier request would fail the correlation check.
                JsonElement Ask(object request)
                {
                    var properties = channel.CreateBasicProperties();
                    properties.ReplyTo = replyQueue;
                    properties.CorrelationId = Guid.NewGuid().ToString();
                    channel.BasicPublish("", "rpc_queue", properties, Encoding.UTF8.GetBytes(JsonSerializer.Serialize(request)));
                    Assert.True(replies.TryTake(out var reply, TimeSpan.FromSeconds(20)), "no reply");
                    Assert.Equal(properties.CorrelationId, reply.Id);
                    return reply.Body;
                }
                object Header(string key, string value = "") => new { key, value };

                var forwarded = Ask(new { endpoint = "/api/pos/configuration/ping", method = "GET", header = Array.Empty<object>() });
                var data = Ask(new { endpoint = "", method = "POST", header = new[] { Header("data") }, body = new { data = "select \"Name\" from \"Banks\"", page = 1, pageSize = 10 } });
                // A sync-sales request for a one-day range is expected to come back with status
                // 500.
                var sales = Ask(new { endpoint = "", method = "POST", header = new[] { Header("syncsales"), Header("from", "2026-01-01"), Header("to", "2026-01-02") } });
                Ask(new { endpoint = "", method = "POST", header = new[] { Header("syncallproducts") } });
                // Repeating the data query after syncallproducts checks that the listener still
                // answers queries after a sync.
                var dataAgain = Ask(new { endpoint = "", method = "POST", header = new[] { Header("data") }, body = new { data = "select \"Name\" from \"Banks\"", page = 1, pageSize = 10 } });
                // rmlic is sent last because the assertions below expect the licence file written
                // above to be gone.
                var removed = Ask(new { endpoint = "", method = "POST", header = new[] { Header("rmlic") } });

                Assert.Equal(200, forwarded.GetProperty("StatusCode").GetInt32());
                Assert.Equal("true", forwarded.GetProperty("Response").GetString());
                Assert.Contains("Paysera", data.GetProperty("Response").GetString());
                Assert.Equal(500, sales.GetProperty("StatusCode").GetInt32());
                Assert.Contains("Paysera", dataAgain.GetProperty("Response").GetString());
                Assert.Equal(200, removed.GetProperty("StatusCode").GetInt32());
                Assert.False(File.Exists(licence));
            }
            finally
            {
                // Clearing the variable and reloading the config lets later tests in the shared
                // collection run with the default settings.
                Environment.SetEnvironmentVariable("DRALAZA_POS_CONFIG", null);
                ConfigHelper.GetConfig();
            }
        }

        [Fact]
        public async Task J36_another_pos_server_answers_through_the_proxy()
        {
            var admin = await _app.AdminClient();
            var (product, _, _) = await _app.CreateProduct(admin, "Remote cola", 2);
            // The server is registered before the peer on port 5000 starts, and its returned id is
            // used in the proxy route below.
            var server = await Read(await admin.PostAsJsonAsync("/api/stocks/ip", new { ip = "127.0.0.1", name = "Second bar" }));
            using var peer = StartAnother(5000);

            var products = await Read(await admin.GetAsync($"/api/stocks/ip/{server.GetProperty("id").GetString()}/products"));
            var roleless = await _app.RolelessClient(admin);

            Assert.Contains(products.EnumerateArray(), p => p.GetProperty("id").GetString() == product.GetProperty("id").GetString());
            // A client without roles must get 403 both when registering a server and when listing
            // its products.
            Assert.Equal(HttpStatusCode.Forbidden, (await roleless.PostAsJsonAsync("/api/stocks/ip", new { ip = "127.0.0.1", name = "Third bar" })).StatusCode);
            Assert.Equal(HttpStatusCode.Forbidden, (await roleless.GetAsync($"/api/stocks/ip/{server.GetProperty("id").GetString()}/products")).StatusCode);
        }
    }
}
