using System.Diagnostics;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using Dralaza.Pos.Web;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Hosting;
using Npgsql;
using Xunit;

namespace DralazaPos.Tests
{
    /// <summary>
    /// The program as it ships (its own Program and Startup) on a fresh PostgreSQL database, with
    /// the Electron host and licence server stand-ins from stubs/ beside it, served by Kestrel.
    /// </summary>
    public class PosApp : IDisposable
    {
        public const int SocketPort = 8200;
        public const int WebPort = 8201;
        private readonly List<Process> _standIns = new List<Process>();
        private readonly WebApplicationFactory<Program> _factory;

        public HttpClient Client { get; }

        public PosApp()
        {
            RecreateDatabase();
            var stubs = Path.Combine(RepositoryRoot(), "stubs", "electron-host");
            _standIns.Add(Node(stubs, "host.js", "--bridge-only", "--socket-port", SocketPort.ToString()));
            _standIns.Add(Node(stubs, "licence-server.js"));
            Thread.Sleep(1000);

            _factory = new ElectronStartedFactory().WithWebHostBuilder(b => b.UseEnvironment("Production"));
            _factory.UseKestrel(WebPort);
            _factory.StartServer();
            Client = _factory.CreateClient();
        }

        /// <summary>A client signed in as the admin the program seeds, through the mobile login.</summary>
        public async Task<HttpClient> AdminClient()
        {
            var response = await Client.PostAsJsonAsync("/api/mobile/login", new { username = "admin", password = "admin" });
            response.EnsureSuccessStatusCode();
            var body = await response.Content.ReadFromJsonAsync<JsonElement>();
            var client = _factory.CreateClient();
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", body.GetProperty("usr").GetProperty("auth_token").GetString());
            return client;
        }

        public static string ConnectionString(string database) =>
            $"User ID=posuser;Password=<db-password>;Host=localhost;Port=5432;Database={database};Pooling=false;";

        private static void RecreateDatabase()
        {
            using var connection = new NpgsqlConnection(ConnectionString("postgres"));
            connection.Open();
            foreach (var sql in new[] { "DROP DATABASE IF EXISTS dralaza_pos WITH (FORCE)", "CREATE DATABASE dralaza_pos OWNER posuser" })
                using (var command = new NpgsqlCommand(sql, connection)) command.ExecuteNonQuery();
        }

        private static Process Node(string folder, params string[] args)
        {
            var start = new ProcessStartInfo("node") { WorkingDirectory = folder, UseShellExecute = false };
            foreach (var arg in args) start.ArgumentList.Add(arg);
            return Process.Start(start);
        }

        private static string RepositoryRoot()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "DralazaPos.sln"))) dir = dir.Parent;
            return dir.FullName;
        }

        public void Dispose()
        {
            _factory.Dispose();
            foreach (var process in _standIns)
            {
                try { process.Kill(); } catch (InvalidOperationException) { }
            }
        }
    }

    /// <summary>Starts the program with the arguments the Electron host gives it.</summary>
    public class ElectronStartedFactory : WebApplicationFactory<Program>
    {
        protected override IHostBuilder CreateHostBuilder() =>
            Program.CreateHostBuilder(new[] { $"/electronPort={PosApp.SocketPort}", $"/electronWebPort={PosApp.WebPort}" });
    }

    [CollectionDefinition(nameof(PosApp))]
    public class PosAppCollection : ICollectionFixture<PosApp>
    {
    }
}
