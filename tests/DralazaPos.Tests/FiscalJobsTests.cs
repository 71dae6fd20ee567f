/*
 * Integration tests for fiscalizing paid orders, printing a fiscal copy and issuing numbered B2B
 * invoices, all run against the shared PosApp host through an admin HTTP client and checked with
 * direct database reads. Each fiscal test first points the POS configuration at a country and a
 * newly created fiscal printer through Configure, and restores the saved country with no fiscal
 * printer in a finally block. This matters because the configuration is shared by every test in
 * the PosApp collection. Orders are opened, then closed as paid through Paid before any fiscal or
 * invoice endpoint is called.
 */
using System.Collections.Concurrent;
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using Xunit;
using static DralazaPos.Tests.PosApp;

namespace DralazaPos.Tests
{
    /// <summary>Fiscalize an order, fiscal copy, B2B invoices (J25, J26).</summary>
    [Collection(nameof(PosApp))]
    public class FiscalJobsTests
    {
        private readonly PosApp _app;

        public FiscalJobsTests(PosApp app)
        {
            _app = app;
        }

        /// <summary>
        /// Fetches the whole configuration as a dictionary and applies the caller's changes to it.
        /// It then writes the configuration back, so any field the callback leaves alone keeps its
        /// stored value.
        /// </summary>
        internal static async Task Configure(HttpClient admin, Action<Dictionary<string, object>> change)
        {
            var config = JsonSerializer.Deserialize<Dictionary<string, object>>((await admin.GetFromJsonAsync<JsonElement>("/api/pos/configuration")).GetRawText());
            // These defaults are set before the callback runs, so a callback that assigns country,
            // fiscalPrinter or name overrides them.
            config["country"] = null; config["fiscalPrinter"] = null; config["name"] = "Bar Test";
            change(config);
            await Read(await admin.PutAsJsonAsync("/api/pos/configuration", config));
            await admin.GetAsync("/api/pos/configuration");
        }

        /// <summary>
        /// Closes the order through the same close/0 route the POS uses and returns the id it was
        /// given, so calls can be nested as Paid(admin, await OpenOrder(...)).
        /// </summary>
        private static async Task<string> Paid(HttpClient admin, string order)
        {
            var header = JsonSerializer.Deserialize<Dictionary<string, object>>((await admin.GetFromJsonAsync<JsonElement>($"/api/sales/orders/{order}")).GetRawText());
            // Status 1 is the paid state sent with the close. The payment reuses the header's own
            // employee and table ids, which come back as JSON values and are turned to text.
            header["status"] = 1;
            await Read(await admin.PutAsJsonAsync($"/api/sales/orders/{order}/close/0", new
            {
                salesOrder = header,
                payment = new { paymentMethod = 0, documentId = order, employeeId = header["employeeId"].ToString(), tableId = header["tableId"].ToString() }
            }));
            return order;
        }

        [Fact]
        public async Task J25_in_albania_fature_al_registers_the_order_and_the_copy()
        {
            var admin = await _app.AdminClient();
            // The country configured now is kept under the name kosovo, and the finally block puts
            // it back.
            var albania = (await admin.GetFromJsonAsync<JsonElement>("/api/pos/configuration")).GetProperty("countryId").GetString();
            var kosovo = albania;
            albania = Scalar("select \"Id\" from \"Countries\" where \"Code\" = @p", "AL").ToString();
            // Picks the fiscal printer type that the Albanian country reports under the normalized
            // name fature.al. First throws if no type has that name.
            var type = (await admin.GetFromJsonAsync<JsonElement>($"/api/printers/fiscalTypes/{albania}")).EnumerateArray().First(t => t.GetProperty("normalizedName").GetString() == "fature.al");
            // printerType 1 with a fiscal type and a dynamicPath under WebServices makes this
            // printer reach the fiscal service hosted by the test web services.
            var fiscalPrinter = await Read(await admin.PostAsJsonAsync("/api/printers", new
            {
                name = "fature.al", port = "fature;op1;bu1", printerType = 1, fiscalPrinterTypeId = type.GetProperty("id").GetString(), dynamicPath = WebServices + "/fature"
            }));
            var receipts = await CreatePrinter(admin, "Receipts");
            // The receipts printer is set as the non-fiscal invoice printer alongside the fiscal
            // one.
            await Configure(admin, c => { c["countryId"] = albania; c["fiscalPrinterId"] = fiscalPrinter.GetProperty("id").GetString(); c["nonFiscalInvoicePrinterId"] = receipts; });
            try
            {
                var (waiter, shift) = await _app.WaiterOnShift(admin, "vic");
                var (_, tables) = await CreateFloor(admin, 1);
                var (wine, _, _) = await _app.CreateProduct(admin, "Wine", 4);
                var order = await Paid(admin, await OpenOrder(admin, tables[0], waiter, shift, (wine, 2)));

                // The order is fiscalized first and the copy is requested second. Both calls go
                // through Read before the header is checked.
                await Read(await admin.GetAsync($"/api/sales/orders/{order}/fiscal"));
                await Read(await admin.GetAsync($"/api/sales/orders/{order}/fiscal/copy"));
                var fiscalized = await admin.GetFromJsonAsync<JsonElement>($"/api/sales/orders/{order}");

                Assert.True(fiscalized.GetProperty("issuedFiscal").GetBoolean());
                // The fiscal id stored on the order's Documents row must start with the invoice-
                // prefix.
                Assert.StartsWith("invoice-", (string)Scalar("select \"FiscalId\" from \"Documents\" where \"Id\" = @p", Guid.Parse(order)));
            }
            finally
            {
                // Runs even when an assertion fails, so later tests see the original country and
                // no fiscal printer.
                await Configure(admin, c => { c["countryId"] = kosovo; c["fiscalPrinterId"] = null; });
            }
        }

        [Fact]
        public async Task J25_in_kosovo_an_fp15_fiscalizes_through_its_driver_and_a_silent_driver_is_an_error()
        {
            var admin = await _app.AdminClient();
            var kosovo = (await admin.GetFromJsonAsync<JsonElement>("/api/pos/configuration")).GetProperty("countryId").GetString();
            var type = (await admin.GetFromJsonAsync<JsonElement>($"/api/printers/fiscalTypes/{kosovo}")).EnumerateArray().First(t => t.GetProperty("normalizedName").GetString() == "fp15");
            const int driverPort = 5695;
            // The dynamicPath points at a loopback address on driverPort, where the test itself
            // plays the FP15 driver.
            var fiscalPrinter = await Read(await admin.PostAsJsonAsync("/api/printers", new
            {
                name = "FP15", port = "COM1", printerType = 1, fiscalPrinterTypeId = type.GetProperty("id").GetString(), dynamicPath = $"http://127.0.0.1:{driverPort}"
            }));
            await Configure(admin, c => { c["countryId"] = kosovo; c["fiscalPrinterId"] = fiscalPrinter.GetProperty("id").GetString(); });
            try
            {
                var (waiter, shift) = await _app.WaiterOnShift(admin, "yul");
                var (_, tables) = await CreateFloor(admin, 2);
                var (rakia, _, _) = await _app.CreateProduct(admin, "Rakia", 2);
                // Two tables are created so the unanswered order and the answered order are
                // separate documents.
                var unanswered = await Paid(admin, await OpenOrder(admin, tables[0], waiter, shift, (rakia, 1)));
                // This request is sent before any listener exists on driverPort, so it exercises
                // the case of a driver that never answers. The status is only checked after the
                // second order has run.
                var refused = await admin.GetAsync($"/api/sales/orders/{unanswered}/fiscal");
                // An in-process HttpListener stands in for the driver: a background loop records
                // each request's RawUrl and closes the response with its default status. The loop
                // ends only when the listener stops on disposal.
                using var driver = new HttpListener();
                driver.Prefixes.Add($"http://127.0.0.1:{driverPort}/");
                driver.Start();
                var commands = new ConcurrentQueue<string>();
                _ = Task.Run(async () =>
                {
                    while (driver.IsListening)
                    {
                        var call = await driver.GetContextAsync();
                        commands.Enqueue(call.Request.RawUrl);
                        call.Response.Close();
                    }
                });
                // Only this order is fiscalized while the listener is running.
                var order = await Paid(admin, await OpenOrder(admin, tables[1], waiter, shift, (rakia, 3)));

                await Read(await admin.GetAsync($"/api/sales/orders/{order}/fiscal"));

                // A silent driver yields a 500 and leaves issuedFiscal false, while the answered
                // order is marked fiscal. At least one command sent to the driver must start with
                // /SellPLUWithSpecifiedVat.
                Assert.Equal(HttpStatusCode.InternalServerError, refused.StatusCode);
                Assert.False((await admin.GetFromJsonAsync<JsonElement>($"/api/sales/orders/{unanswered}")).GetProperty("issuedFiscal").GetBoolean());
                Assert.True((await admin.GetFromJsonAsync<JsonElement>($"/api/sales/orders/{order}")).GetProperty("issuedFiscal").GetBoolean());
                Assert.Contains(commands, c => c.StartsWith("/SellPLUWithSpecifiedVat"));
            }
            finally
            {
                await Configure(admin, c => { c["countryId"] = kosovo; c["fiscalPrinterId"] = null; });
            }
        }

        [Fact]
        public async Task J26_a_b2b_invoice_creates_its_client_and_gets_the_next_number()
        {
            var admin = await _app.AdminClient();
            var (waiter, shift) = await _app.WaiterOnShift(admin, "wes");
            var (_, tables) = await CreateFloor(admin, 1);
            var (beer, _, _) = await _app.CreateProduct(admin, "Beer", 3);
            var order = await Paid(admin, await OpenOrder(admin, tables[0], waiter, shift, (beer, 4)));

            // The number is read before printInvoice and again after. Equal values show that
            // asking twice for the same order returns the same number.
            var number = await admin.GetFromJsonAsync<int>($"/api/sales/orders/regularInvoiceNumber?id={order}");
            // printInvoice returns the id of the invoice client it created from the name, fiscal
            // number and address. The test then reads that client back by that id.
            var client = await Read(await admin.PutAsJsonAsync($"/api/sales/orders/{order}/printInvoice", new { name = "Acme Ltd", fiscalNumber = "K12345678A", address = "Main St 1" }));
            var again = await admin.GetFromJsonAsync<int>($"/api/sales/orders/regularInvoiceNumber?id={order}");

            Assert.True(number > 0);
            Assert.Equal(number, again);
            Assert.NotEqual(Guid.Empty, client.GetGuid());
            Assert.Equal("Acme Ltd", (await admin.GetFromJsonAsync<JsonElement>($"/api/invoiceClients/{client.GetGuid()}")).GetProperty("name").GetString());
        }

        [Fact]
        public async Task J26_invoices_printed_at_the_same_time_get_different_numbers()
        {
            var admin = await _app.AdminClient();
            var (waiter, shift) = await _app.WaiterOnShift(admin, "zed");
            // One paid order is made per table returned by CreateFloor, so the invoices below can
            // all be printed at once.
            var (_, tables) = await CreateFloor(admin, 8);
            var (beer, _, _) = await _app.CreateProduct(admin, "Beer", 3);
            var orders = new List<string>();
            foreach (var table in tables)
                orders.Add(await Paid(admin, await OpenOrder(admin, table, waiter, shift, (beer, 1))));

            // Every printInvoice request is started before any is awaited, so the requests overlap
            // on the server.
            await Task.WhenAll(orders.Select(async order => await Read(await admin.PutAsJsonAsync($"/api/sales/orders/{order}/printInvoice", new { name = "Zed Ltd", fiscalNumber = "Z1" }))));

            var numbers = orders.Select(order => Scalar("select \"RegularInvoiceNumber\" from \"Documents\" where \"Id\" = @p", Guid.Parse(order))).ToList();
            // Each order's RegularInvoiceNumber is read straight from the database. The count of
            // distinct numbers must equal the count of orders, so no two concurrent invoices share
            // a number.
            Assert.Equal(orders.Count, numbers.Distinct().Count());
        }

        [Fact]
        public async Task J6_in_montenegro_a_clock_in_without_a_fiscal_printer_is_answered()
        {
            var admin = await _app.AdminClient();
            var kosovo = (await admin.GetFromJsonAsync<JsonElement>("/api/pos/configuration")).GetProperty("countryId").GetString();
            // Montenegro is looked up by its country code and set with no fiscal printer.
            var montenegro = Scalar("select \"Id\" from \"Countries\" where \"Code\" = @p", "ME").ToString();
            var (_, employeeId, pin) = await _app.CreateStaff(admin, "mira");
            await Configure(admin, c => { c["countryId"] = montenegro; c["fiscalPrinterId"] = null; });
            try
            {
                // The clock-in uses the fixture's plain Client rather than the admin client, and
                // authenticates with the new staff member's id and PIN.
                var clockIn = await _app.Client.PostAsJsonAsync("/api/employee/clocktimes", new { employeeId, pin, clockInTime = DateTime.Now });

                Assert.Equal(HttpStatusCode.OK, clockIn.StatusCode);
            }
            finally
            {
                await Configure(admin, c => { c["countryId"] = kosovo; c["fiscalPrinterId"] = null; });
            }
        }
    }
}
