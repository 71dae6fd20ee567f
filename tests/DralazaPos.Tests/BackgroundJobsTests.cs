/*
 * Checks work the server does outside a plain request and answer: SignalR pushes to a kitchen
 * display and to the mirror screen, what running start-up again leaves in the database, and
 * starting with no settings file. The tests share the PosApp collection fixture, and xunit runs
 * them one at a time, so each test makes its own rows and waiter names. For a push, a test
 * connects, registers a handler that completes a TaskCompletionSource, triggers the server, and
 * then awaits that task with a timeout.
 */
using System.Net.Http.Json;
using System.Text.Json;
using Microsoft.AspNetCore.SignalR.Client;
using Xunit;
using static DralazaPos.Tests.PosApp;

namespace DralazaPos.Tests
{
    /// <summary>Start-up and background work: daily reset, kitchen display push, mirror screen (J65, J66, J69, J70).</summary>
    [Collection(nameof(PosApp))]
    public class BackgroundJobsTests
    {
        private readonly PosApp _app;

        public BackgroundJobsTests(PosApp app)
        {
            _app = app;
        }

        /// <summary>
        /// Connects to a hub on the shared WebPort; the hub path may carry a query string, e.g.
        /// "/hubs/screen?deviceId=kds-grill". Callers register their handlers before triggering the
        /// server, so no push arrives unhandled.
        /// </summary>
        private static async Task<HubConnection> Screen(string hub)
        {
            var connection = new HubConnectionBuilder().WithUrl($"http://localhost:{WebPort}{hub}").Build();
            await connection.StartAsync();
            return connection;
        }

        [Fact]
        public async Task J69_a_new_kitchen_line_is_pushed_to_the_screens_of_its_display()
        {
            var admin = await _app.AdminClient();
            var display = Guid.NewGuid();
            // The display row goes straight into the database; its DeviceId equals the deviceId
            // that the grill screen connects with below.
            Scalar("insert into \"Displays\" (\"Id\", \"Name\", \"DeviceId\") values (@p, 'Grill', 'kds-grill')", display);
            var category = await Read(await admin.PostAsJsonAsync("/api/product/categories", new
            {
                name = "Grill", active = true, productCategoryDisplays = new[] { new { displayId = display } }
            }));
            var vat = await Read(await admin.PostAsJsonAsync("/api/vats", new { level = 20 }));
            var steak = await Read(await admin.PostAsJsonAsync("/api/products", new
            {
                name = "Steak", price = 12.0, active = true, vatId = vat.GetProperty("id").GetString(), categoryId = category.GetProperty("id").GetString()
            }));
            var (waiter, shift) = await _app.WaiterOnShift(admin, "fay");
            var (_, tables) = await CreateFloor(admin, 1);
            var pushed = new TaskCompletionSource<string>();
            await using var grill = await Screen("/hubs/screen?deviceId=kds-grill");
            // TrySetResult keeps the first push and ignores any later ones, where SetResult would
            // throw.
            grill.On<string>("OrderScreenHub", payload => pushed.TrySetResult(payload));

            await OpenOrder(admin, tables[0], waiter, shift, (steak, 2));
            // The 15-second wait turns a push that never comes into a TimeoutException instead of
            // a hung test.
            var payload = JsonDocument.Parse(await pushed.Task.WaitAsync(TimeSpan.FromSeconds(15))).RootElement;

            Assert.Equal("DisplayScreenOrderItems", payload.GetProperty("table").GetString());
            Assert.Equal("INSERT", payload.GetProperty("action").GetString());
            // Quantity 2 is the (steak, 2) line that the order was opened with.
            Assert.Equal(2, payload.GetProperty("data").GetProperty("Quantity").GetDouble());
        }

        [Fact]
        public async Task J70_the_mirror_screen_receives_the_posted_order()
        {
            var admin = await _app.AdminClient();
            var received = new TaskCompletionSource<string>();
            await using var mirror = await Screen("/hubs/mirror");
            mirror.On<string>("OrderScreenMirrorHub", body => received.TrySetResult(body));

            await Read(await admin.PostAsJsonAsync("/api/sales/orders/mirror/screen", new { total = 18.5, items = new[] { "Soup", "Steak" } }));

            Assert.Contains("Steak", await received.Task.WaitAsync(TimeSpan.FromSeconds(10)));
        }

        [Fact]
        public async Task J65_J66_a_second_start_seeds_nothing_twice_and_resets_the_day()
        {
            var admin = await _app.AdminClient();
            var (waiter, shift) = await _app.WaiterOnShift(admin, "gil");
            var (_, tables) = await CreateFloor(admin, 2);
            var (tea, _, _) = await _app.CreateProduct(admin, "Tea", 1.5);
            var order = await OpenOrder(admin, tables[0], waiter, shift, (tea, 1));
            // Table two is set busy with no waiter, and the order's document loses its sales day.
            // After the restart, table two must be back at status 0, table one, which holds the
            // open order, must still be at 1, and the document must have a sales day again.
            Scalar("update \"Tables\" set \"Status\" = 1, \"EmployeeId\" = null where \"Id\" = @p", Guid.Parse(tables[1]));
            Scalar("update \"Documents\" set \"Status\" = 1, \"SalesDay\" = null where \"Id\" = @p", Guid.Parse(order));
            // The where clause is always true for p = 1, so each count covers the whole table.
            object Count(string table) => Scalar($"select count(*) from \"{table}\" where @p is not null", 1);
            var before = new[] { Count("AspNetRoles"), Count("AspNetUsers"), Count("Banks"), Count("FiscalPrinterTypes") };

            StartAgain();

            Assert.Equal(before, new[] { Count("AspNetRoles"), Count("AspNetUsers"), Count("Banks"), Count("FiscalPrinterTypes") });
            // Each start adds the next missing country, never one twice.
            Assert.Equal(0L, Scalar("select count(*) - count(distinct \"Code\") from \"Countries\" where @p is not null", 1));
            Assert.Equal(0, Convert.ToInt32(Scalar("select \"Status\" from \"Tables\" where \"Id\" = @p", Guid.Parse(tables[1]))));
            Assert.Equal(1, Convert.ToInt32(Scalar("select \"Status\" from \"Tables\" where \"Id\" = @p", Guid.Parse(tables[0]))));
            // A database null comes back as DBNull, which "as DateTime?" turns into null, so
            // NotNull fails while the sales day is still empty.
            Assert.NotNull(Scalar("select \"SalesDay\" from \"Documents\" where \"Id\" = @p", Guid.Parse(order)) as DateTime?);
        }

        [Fact]
        public async Task J64_without_its_settings_file_the_program_starts_on_this_machine_defaults()
        {
            Environment.SetEnvironmentVariable("DRALAZA_POS_CONFIG", Path.Combine(Path.GetTempPath(), "no-such-folder", "posconfig.txt"));
            try
            {
                // The second server takes WebPort + 3 so that it does not clash with the shared
                // one, and using disposes it when the test ends.
                using var bare = StartAnother(WebPort + 3);
                using var client = new HttpClient();

                Assert.Equal("true", await client.GetStringAsync($"http://localhost:{WebPort + 3}/api/pos/configuration/ping"));
                Assert.Equal("", Dralaza.Pos.Web.Helpers.ConfigHelper.DeviceId);
            }
            finally
            {
                // Clearing the variable and calling GetConfig again restores ConfigHelper's static
                // values from the usual settings for the tests that follow.
                Environment.SetEnvironmentVariable("DRALAZA_POS_CONFIG", null);
                Dralaza.Pos.Web.Helpers.ConfigHelper.GetConfig();
            }
        }
    }
}
