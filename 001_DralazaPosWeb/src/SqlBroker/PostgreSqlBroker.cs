/*
 * Keeps one singleton broker that the extension methods register and then start once the pipeline
 * is built. Start runs Listen on the thread pool. Listen keeps a connection open, and each
 * notification on the channel goes to Forward. Forward reads the device ids from the JSON payload
 * and sends the unchanged payload to the SignalR groups that OrderScreenHub joins by device id.
 * Stop cancels the shared token, which ends the loop.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Npgsql;

namespace Dralaza.Pos.Web.SqlBroker
{
    /// <summary>
    /// Listens on the database's "recordchange" channel, where the display-line trigger posts
    /// each change with the devices whose displays show it, and passes the change to those
    /// devices' kitchen screens. A lost connection is opened again after a pause.
    /// </summary>
    public class PostgreSqlBroker
    {
        public const string Channel = "recordchange";
        private readonly IHubContext<OrderScreenHub> _screens;
        /// <summary>
        /// One token for the broker's lifetime; once Stop has cancelled it, a later Start's Listen
        /// returns at once.
        /// </summary>
        private readonly CancellationTokenSource _stop = new CancellationTokenSource();

        public PostgreSqlBroker(IHubContext<OrderScreenHub> screens)
        {
            _screens = screens;
        }

        /// <summary>
        /// The task is not kept, so calling Start twice opens two listeners and each change is
        /// forwarded twice.
        /// </summary>
        public void Start(string connectionString) => Task.Run(() => Listen(connectionString));

        public void Stop() => _stop.Cancel();

        /// <summary>Sends one notification to the screens of the devices it names.</summary>
        public Task Forward(string payload)
        {
            // Entries may be objects with DeviceId or plain strings: [{"DeviceId":"k1"},"k1",""]
            // gives ["k1"]. When "devices" is missing or not an array, nothing is sent.
            var devices = (JObject.Parse(payload)["devices"] as JArray)?
                .Select(d => d.Type == JTokenType.Object ? (string)d["DeviceId"] : (string)d).Where(d => !string.IsNullOrEmpty(d)).Distinct().ToList();
            return devices == null || devices.Count == 0
                ? Task.CompletedTask
                : _screens.Clients.Groups(devices).SendAsync("OrderScreenHub", payload);
        }

        private async Task Listen(string connectionString)
        {
            while (!_stop.IsCancellationRequested)
            {
                try
                {
                    await using var connection = new NpgsqlConnection(connectionString);
                    // The handler is attached before LISTEN is issued on the same connection.
                    await connection.OpenAsync(_stop.Token);
                    connection.Notification += (_, e) =>
                    {
                        // The send is not awaited, so waiting resumes at once.
                        if (e.Channel == Channel) _ = Forward(e.Payload);
                    };
                    await using (var listen = new NpgsqlCommand($"LISTEN {Channel}", connection))
                        await listen.ExecuteNonQueryAsync(_stop.Token);
                    // WaitAsync returns after each notification is handled, hence the loop.
                    while (!_stop.IsCancellationRequested)
                        await connection.WaitAsync(_stop.Token);
                }
                catch (OperationCanceledException)
                {
                    // Cancellation from Stop ends the listener for good.
                    return;
                }
                catch (Exception ex) when (ex is NpgsqlException || ex is InvalidOperationException || ex is Newtonsoft.Json.JsonException)
                {
                    // The pause ignores the token, so a Stop during it takes effect when the loop
                    // is checked again. Exception types not listed above end Listen.
                    await Task.Delay(TimeSpan.FromSeconds(10));
                }
            }
        }
    }

    public static class PostgreSqlBrokerExtensions
    {
        public static IServiceCollection RegisterPostgreBroker(this IServiceCollection services) =>
            services.AddSingleton<PostgreSqlBroker>();

        public static IApplicationBuilder UsePostgreSQLBroker(this IApplicationBuilder app, string connectionString)
        {
            // The connection string comes from the caller, not from the container.
            app.ApplicationServices.GetRequiredService<PostgreSqlBroker>().Start(connectionString);
            return app;
        }
    }
}
