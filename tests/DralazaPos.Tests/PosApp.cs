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
        public const int SmtpPort = 2625;
        public const int WebServicesPort = 5692;

        /// <summary>The address of the payment-provider and fiscal-service stand-ins.</summary>
        public static string WebServices => $"http://127.0.0.1:{WebServicesPort}";

        /// <summary>Where the mail stand-in writes what the program sends.</summary>
        public static readonly string MailFolder = Path.Combine(Path.GetTempPath(), "dralaza-pos-test-mail");
        private readonly List<Process> _standIns = new List<Process>();
        private readonly WebApplicationFactory<Program> _factory;

        public HttpClient Client { get; }

        public PosApp()
        {
            // Npgsql reads this once, at its first use: set it as Startup does before this class uses Npgsql.
            AppContext.SetSwitch("Npgsql.EnableLegacyTimestampBehavior", true);
            RecreateDatabase();
            var stubs = Path.Combine(RepositoryRoot(), "stubs", "electron-host");
            _standIns.Add(Node(stubs, "host.js", "--bridge-only", "--socket-port", SocketPort.ToString()));
            _standIns.Add(Node(stubs, "licence-server.js"));
            _standIns.Add(Node(stubs, "smtp-sink.js", SmtpPort.ToString()));
            _standIns.Add(Node(stubs, "web-services.js", WebServicesPort.ToString()));
            Environment.SetEnvironmentVariable("DRALAZA_SMTP_HOST", "127.0.0.1");
            Environment.SetEnvironmentVariable("DRALAZA_SMTP_PORT", SmtpPort.ToString());
            Thread.Sleep(1000);

            _factory = StartAnother(WebPort);
            Client = _factory.CreateClient();
        }

        /// <summary>Starts the program a second time on the same database, as the next day's start does, and stops it.</summary>
        public static void StartAgain() => StartAnother(WebPort + 1).Dispose();

        /// <summary>An instance of the program on the test database, served on the given port.</summary>
        public static WebApplicationFactory<Program> StartAnother(int port)
        {
            var another = new ElectronStartedFactory(port).WithWebHostBuilder(b => b.UseEnvironment("Production"));
            another.UseKestrel(port);
            another.StartServer();
            return another;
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

        /// <summary>A client signed in as a new user without a role, with the token its password change gives.</summary>
        public async Task<HttpClient> RolelessClient(HttpClient admin)
        {
            var name = "rolf" + Random.Shared.Next(100000, 999999);
            var user = await Read(await admin.PostAsJsonAsync("/api/users", new { username = name, password = "pass1", pin = name[4..], active = true, email = $"{name}@example.test" }));
            var token = await Read(await admin.PutAsync($"/api/users/changepassword/{user.GetProperty("id").GetString()}/pass1/{name}/{name}", null));
            var client = _factory.CreateClient();
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token.GetProperty("auth_token").GetString());
            return client;
        }

        /// <summary>
        /// A waiter as the back office makes one: a user with a PIN and the Staf role, and an
        /// employee for it. Returns (user id, employee id, pin).
        /// </summary>
        public async Task<(string UserId, string EmployeeId, string Pin)> CreateStaff(HttpClient admin, string name)
        {
            var pin = Random.Shared.Next(100000, 999999).ToString();
            var user = await Read(await admin.PostAsJsonAsync("/api/users", new { username = name + pin, password = "pass1", pin, active = true, email = $"{name}@example.test" }));
            var roles = await admin.GetFromJsonAsync<JsonElement>("/api/roles");
            var staf = roles.EnumerateArray().First(r => r.GetProperty("name").GetString() == "Staf").GetProperty("id").GetString();
            await Read(await admin.PostAsJsonAsync("/api/user/roles", new { userId = user.GetProperty("id").GetString(), roleId = staf }));
            var employee = await Read(await admin.PostAsJsonAsync("/api/employees", new { userId = user.GetProperty("id").GetString(), name, active = true }));
            return (user.GetProperty("id").GetString(), employee.GetProperty("id").GetString(), pin);
        }

        /// <summary>Where the CUPS queue "PDF" (scripts/printer-start.sh) puts what is printed to it.</summary>
        public static readonly string PrintedFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");

        /// <summary>A printer on the CUPS queue "PDF" (or the given one), 45 characters a line; returns its id.</summary>
        public static async Task<string> CreatePrinter(HttpClient admin, string name, string port = "PDF") =>
            (await Read(await admin.PostAsJsonAsync("/api/printers", new { name, port, printerType = 0, letterDimensionType = 10, letterDimensionValue = 45 }))).GetProperty("id").GetString();

        /// <summary>Waits for the files printed after the given moment.</summary>
        public static async Task<string[]> PrintedSince(DateTime since)
        {
            for (var i = 0; i < 40; i++)
            {
                var printed = Directory.Exists(PrintedFolder) ? Directory.GetFiles(PrintedFolder).Where(f => File.GetLastWriteTime(f) >= since).ToArray() : Array.Empty<string>();
                if (printed.Length > 0) return printed;
                await Task.Delay(250);
            }
            return Array.Empty<string>();
        }

        /// <summary>A product with its own VAT rate and category (printing to the printer, if one is given). Returns (product, category id, VAT id).</summary>
        public async Task<(JsonElement Product, string CategoryId, string VatId)> CreateProduct(HttpClient admin, string name, double price, string printerId = null)
        {
            var vat = await Read(await admin.PostAsJsonAsync("/api/vats", new { level = 20 }));
            var category = await Read(await admin.PostAsJsonAsync("/api/product/categories", new
            {
                name = name + " group", active = true,
                productCategoryPrinters = printerId == null ? Array.Empty<object>() : new object[] { new { printerId } }
            }));
            var product = await Read(await admin.PostAsJsonAsync("/api/products", new
            {
                name, price, active = true, productType = 0, stockDecrease = true,
                vatId = vat.GetProperty("id").GetString(),
                categoryId = category.GetProperty("id").GetString()
            }));
            return (product, category.GetProperty("id").GetString(), vat.GetProperty("id").GetString());
        }

        /// <summary>A waiter on shift: (employee id, shift id).</summary>
        public async Task<(string EmployeeId, string ShiftId)> WaiterOnShift(HttpClient admin, string name)
        {
            var (_, employeeId, pin) = await CreateStaff(admin, name);
            var shift = await Read(await Client.PostAsJsonAsync("/api/employee/clocktimes", new { employeeId, pin, clockInTime = DateTime.Now }));
            return (employeeId, shift.GetProperty("id").GetString());
        }

        /// <summary>A table plan with the given number of tables: (plan id, table ids).</summary>
        public static async Task<(string PlanId, string[] TableIds)> CreateFloor(HttpClient admin, int tables)
        {
            var plan = await Read(await admin.PostAsJsonAsync("/api/table/plans", new { name = "Hall", active = true }));
            var planId = plan.GetProperty("id").GetString();
            var ids = new List<string>();
            for (var i = 0; i < tables; i++)
                ids.Add((await Read(await admin.PostAsJsonAsync($"/api/table/plans/{planId}/tables", new { name = $"T{i}", tablePlanId = planId, active = true }))).GetProperty("id").GetString());
            return (planId, ids.ToArray());
        }

        /// <summary>
        /// Opens the waiter's order on the table as the POS does and puts the products on it
        /// (each as (product, quantity)); returns the order id.
        /// </summary>
        public static async Task<string> OpenOrder(HttpClient admin, string tableId, string employeeId, string shiftId, params (JsonElement Product, double Quantity)[] lines)
        {
            var orders = await Read(await admin.GetAsync($"/api/sales/orders/table/{tableId}/0/{employeeId}/false/fetch/pos1/{shiftId}"));
            var orderId = orders[0].GetProperty("id").GetString();
            var items = lines.Select(l => new
            {
                productId = l.Product.GetProperty("id").GetString(),
                vatId = l.Product.GetProperty("vatId").GetString(),
                quantity = l.Quantity,
                pricePerUnit = l.Product.GetProperty("price").GetDouble(),
                documentId = orderId,
                lastUpdated = DateTime.Now
            });
            await Read(await admin.PostAsJsonAsync($"/api/sales/order/{orderId}/items/createBulk/{employeeId}/false/false/{employeeId}/pos1/{shiftId}", items));
            return orderId;
        }

        /// <summary>The JSON body of a successful answer.</summary>
        public static async Task<JsonElement> Read(HttpResponseMessage response)
        {
            var text = await response.Content.ReadAsStringAsync();
            Assert.True(response.IsSuccessStatusCode, $"{(int)response.StatusCode} {response.RequestMessage?.RequestUri}: {text}");
            return string.IsNullOrEmpty(text) ? default : JsonDocument.Parse(text).RootElement.Clone();
        }

        /// <summary>The id of a bank the start seeded (no route lists banks).</summary>
        public static Guid BankId(string name) =>
            (Guid)Scalar("select \"Id\" from \"Banks\" where upper(\"Name\") = upper(@p) limit 1", name);

        /// <summary>One value read from the program's database, for what no route shows.</summary>
        public static object Scalar(string sql, object parameter)
        {
            using var connection = new NpgsqlConnection(ConnectionString("dralaza_pos"));
            connection.Open();
            using var command = new NpgsqlCommand(sql, connection);
            command.Parameters.AddWithValue("p", parameter);
            return command.ExecuteScalar();
        }

        public static string ConnectionString(string database) =>
            $"User ID=posuser;Password=<db-password>;Host=localhost;Port=5432;Database={database};Pooling=false;";

        private const string DropDatabase = "DROP DATABASE IF EXISTS dralaza_pos WITH (FORCE)";

        private static void RecreateDatabase() => OnServer(DropDatabase, "CREATE DATABASE dralaza_pos OWNER posuser");

        private static void OnServer(params string[] statements)
        {
            using var connection = new NpgsqlConnection(ConnectionString("postgres"));
            connection.Open();
            foreach (var sql in statements)
                using (var command = new NpgsqlCommand(sql, connection)) command.ExecuteNonQuery();
        }

        private static Process Node(string folder, params string[] args)
        {
            var start = new ProcessStartInfo("node") { WorkingDirectory = folder, UseShellExecute = false };
            start.Environment["SMTP_SINK_DIR"] = MailFolder;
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
            // The program's next start (scripts/start.sh) finds no database and begins on an empty one.
            OnServer(DropDatabase);
        }
    }

    /// <summary>Starts the program with the arguments the Electron host gives it.</summary>
    public class ElectronStartedFactory : WebApplicationFactory<Program>
    {
        private readonly int _webPort;

        public ElectronStartedFactory(int webPort)
        {
            _webPort = webPort;
        }

        protected override IHostBuilder CreateHostBuilder() =>
            Program.CreateHostBuilder(new[] { $"/electronPort={PosApp.SocketPort}", $"/electronWebPort={_webPort}" });
    }

    [CollectionDefinition(nameof(PosApp))]
    public class PosAppCollection : ICollectionFixture<PosApp>
    {
    }
}
