/*
 * Integration tests that drive the POS HTTP API through an admin client from the shared PosApp
 * fixture and check that stock changes, stock counts, vendor purchases, invoice clients and
 * configuration are stored and can be read back. Each test creates its own waiter on shift,
 * products and documents. It then calls the endpoints in the order the server expects: create a
 * document, add items, close it, and only then query the results. Where the API shown here does
 * not set a value, the test reads or writes the database directly through Scalar.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using Xunit;
using static DralazaPos.Tests.PosApp;

namespace DralazaPos.Tests
{
    /// <summary>Stock, stock counts, vendors and purchases, invoice clients, configuration, printers (J32–J41).</summary>
    [Collection(nameof(PosApp))]
    public class StockJobsTests
    {
        /// <summary>
        /// Injected by xUnit through the PosApp collection, so every test in this class shares one
        /// running app and database.
        /// </summary>
        private readonly PosApp _app;

        public StockJobsTests(PosApp app)
        {
            _app = app;
        }

        [Fact]
        public async Task J32_J33_a_closed_stock_change_books_its_quantities()
        {
            var admin = await _app.AdminClient();
            var (waiter, _) = await _app.WaiterOnShift(admin, "xia");
            var (flour, _, _) = await _app.CreateProduct(admin, "Flour", 1);
            var (sugar, _, _) = await _app.CreateProduct(admin, "Sugar", 1);
            // The change document comes first; its id is used both in the item URLs and as
            // documentId in each item body.
            var change = await Read(await admin.PostAsJsonAsync("/api/stock/changes", new { description = "delivery", employeeId = waiter, date = DateTime.Now }));
            var id = change.GetProperty("id").GetString();

            await Read(await admin.PostAsJsonAsync($"/api/stock/change/{id}/items", new { productId = flour.GetProperty("id").GetString(), quantity = 10, documentId = id }));
            await Read(await admin.PostAsJsonAsync($"/api/stock/change/{id}/items", new { productId = sugar.GetProperty("id").GetString(), quantity = 4, documentId = id }));
            // The quantities are checked only after this close, so the assertions test what
            // closing books, not what adding items does.
            await Read(await admin.PutAsync($"/api/stock/changes/{id}/close", null));
            // Repeating the productId query parameter asks for both products at once; the
            // assertion expects the results in request order, flour then sugar.
            var both = await admin.GetFromJsonAsync<JsonElement>($"/api/stocks/by/product?productId={flour.GetProperty("id").GetString()}&productId={sugar.GetProperty("id").GetString()}");
            // The window runs from today to tomorrow, and the products are new, so exactly one
            // transaction, the delivery of 10, should appear for flour.
            var moves = await admin.GetFromJsonAsync<JsonElement>($"/api/reports/product/transactions/period/{flour.GetProperty("id").GetString()}/{DateTime.Today:yyyy-MM-dd}/{DateTime.Today.AddDays(1):yyyy-MM-dd}/0");

            Assert.Equal(new[] { 10.0, 4.0 }, both.EnumerateArray().Select(s => s.GetProperty("stock").GetDouble()));
            Assert.Equal(10, moves.GetProperty("transactions").EnumerateArray().Single().GetProperty("quantity").GetDouble());
            Assert.Equal(HttpStatusCode.OK, (await admin.GetAsync("/api/stocks")).StatusCode);
            // A second close of an already closed change is expected to fail with a server error
            // rather than book the stock twice.
            Assert.Equal(HttpStatusCode.InternalServerError, (await admin.PutAsync($"/api/stock/changes/{id}/close", null)).StatusCode);
        }

        [Fact]
        public async Task J34_a_stock_count_has_one_open_draft_and_closing_it_sets_the_counted_stock()
        {
            var admin = await _app.AdminClient();
            var (waiter, _) = await _app.WaiterOnShift(admin, "yan");
            var (rice, _, _) = await _app.CreateProduct(admin, "Rice", 1);
            var (beans, _, _) = await _app.CreateProduct(admin, "Beans", 1);
            var productId = rice.GetProperty("id").GetString();
            // Only rice gets a purchase price, set straight in the database, because the
            // purchasePriceDifference check below depends on it.
            Scalar("update \"Products\" set \"PurchasePrice\" = 2 where \"Id\" = @p", Guid.Parse(productId));

            var draft = await Read(await admin.PostAsJsonAsync("/api/stock/changes/createStockReset", new { employeeId = waiter }));
            // Requesting a count a second time while one is open must return the same draft; the
            // check that both ids match proves there is only one draft.
            var same = await Read(await admin.PostAsJsonAsync("/api/stock/changes/createStockReset", new { employeeId = waiter }));
            var id = draft.GetProperty("value").GetString();
            await Read(await admin.PostAsJsonAsync($"/api/stock/change/{id}/items/createStockResetItem", new[] { new { productId, quantity = 7, lastQuantity = 10, documentId = id, employeeId = waiter } }));
            // The bulk save books beans at 3 immediately, without closing, which the later stock
            // check for beans confirms.
            var saved = await Read(await admin.PostAsJsonAsync("/api/stock/changes/saveStockResetBulk", new { documentId = id, items = new[] { new { productId = beans.GetProperty("id").GetString(), quantity = 3, lastQuantity = 0 } } }));
            // The expected purchasePriceDifference of 6 fits rice's price of 2 times the gap of 3
            // between lastQuantity 10 and quantity 7.
            var counted = await admin.GetFromJsonAsync<JsonElement>($"/api/stock/changes/productsAndStockList/{id}/{waiter}/false");
            // Closing sends rice at 7 again. Afterwards the open-count check must return 0, and
            // rice's stock must equal the counted 7.
            var closed = await Read(await admin.PutAsJsonAsync("/api/stock/changes/stockReset/close", new
            {
                documentId = id, employeeId = waiter, date = DateTime.Now, items = new[] { new { productId, quantity = 7, lastQuantity = 0 } }
            }));

            Assert.Equal(id, same.GetProperty("value").GetString());
            Assert.True(closed.GetBoolean());
            Assert.Equal(0, await admin.GetFromJsonAsync<int>("/api/stock/changes/checkOpenStockReset"));
            Assert.Equal(7, await admin.GetFromJsonAsync<double>($"/api/stocks/{productId}"));
            Assert.True(saved.GetBoolean());
            Assert.Equal(3, await admin.GetFromJsonAsync<double>($"/api/stocks/{beans.GetProperty("id").GetString()}"));
            Assert.Equal(6, counted.EnumerateArray().Single().GetProperty("purchasePriceDifference").GetDouble(), 6);
        }

        [Fact]
        public async Task J35_the_stock_report_recipients_are_kept()
        {
            var admin = await _app.AdminClient();

            // The recipients are sent as one string and are expected back verbatim as plain text.
            await Read(await admin.PostAsJsonAsync("/api/stocks/saveEmails", new { emails = "boss@example.test" }));

            Assert.Equal("boss@example.test", await admin.GetStringAsync("/api/stocks/emails"));
        }

        [Fact]
        public async Task J37_J38_a_closed_purchase_books_its_stock()
        {
            var admin = await _app.AdminClient();
            var (waiter, _) = await _app.WaiterOnShift(admin, "zed");
            // The third value from CreateProduct is a VAT id, reused below on the purchase item.
            var (oil, _, vat) = await _app.CreateProduct(admin, "Oil", 4);
            var productId = oil.GetProperty("id").GetString();
            var vendor = await Read(await admin.PostAsJsonAsync("/api/vendors", new { name = "Mill", fiscalNumber = "M100" }));
            // The raw response is kept because this call is expected to fail: a vendor without a
            // fiscal number gets 422.
            var noFiscal = await admin.PostAsJsonAsync("/api/vendors", new { name = "Nameless" });
            var purchase = await Read(await admin.PostAsJsonAsync("/api/vendor/purchases", new { vendorId = vendor.GetProperty("id").GetString(), date = DateTime.Now, employeeId = waiter }));
            var id = purchase.GetProperty("id").GetString();

            // Purchase items are posted as an array, and each item repeats the purchase id as
            // documentId.
            await Read(await admin.PostAsJsonAsync($"/api/vendor/purchase/{id}/items", new[] { new { productId, quantity = 5, pricePerUnit = 2.4, vatId = vat, documentId = id } }));
            await Read(await admin.PutAsync($"/api/vendor/purchases/{id}/close", null));

            Assert.Equal(HttpStatusCode.UnprocessableEntity, noFiscal.StatusCode);
            Assert.Equal(5, await admin.GetFromJsonAsync<double>($"/api/stocks/{productId}"));
            // The last price for the product should be the 2.4 booked by this purchase.
            Assert.Equal(2.4, (await admin.GetFromJsonAsync<JsonElement>($"/api/vendor/purchase/{id}/items/productLastPrice/{productId}")).GetProperty("pricePerUnit").GetDouble());
        }

        [Fact]
        public async Task J39_an_invoice_client_is_found_by_its_fiscal_number()
        {
            var admin = await _app.AdminClient();
            var client = await Read(await admin.PostAsJsonAsync("/api/invoiceClients", new { name = "Globex", fiscalNumber = "G777" }));

            var found = await admin.GetFromJsonAsync<JsonElement>("/api/invoiceClients/searchByFiscal/G777");

            Assert.Equal(client.GetProperty("id").GetString(), found.GetProperty("id").GetString());
        }

        [Fact]
        public async Task J40_J41_the_configuration_keeps_its_printers_and_lists_languages()
        {
            var admin = await _app.AdminClient();
            var printer = await CreatePrinter(admin, "Bar");
            // The configuration is round-tripped as a dictionary, so every field the server
            // returns is sent back unchanged except the three set below.
            var config = JsonSerializer.Deserialize<Dictionary<string, object>>((await admin.GetFromJsonAsync<JsonElement>("/api/pos/configuration")).GetRawText());
            config["country"] = null; config["name"] = "Bar Test"; config["nonFiscalPrinterId"] = printer;

            var saved = await Read(await admin.PutAsJsonAsync("/api/pos/configuration", config));
            var languages = await admin.GetFromJsonAsync<JsonElement>("/api/pos/configuration/languages");
            // The same dictionary is reused with an empty name to check that the server rejects a
            // nameless configuration with 422.
            config["name"] = "";
            var nameless = await admin.PutAsJsonAsync("/api/pos/configuration", config);

            Assert.Equal(printer, saved.GetProperty("nonFiscalPrinterId").GetString());
            Assert.Single(languages.EnumerateArray(), l => l.GetProperty("code").GetString() == "sq");
            // The country id is looked up by code in the database, and its fiscal printer types
            // must include the expected normalized name.
            var montenegro = Scalar("select \"Id\" from \"Countries\" where \"Code\" = @p", "ME").ToString();
            Assert.Contains((await admin.GetFromJsonAsync<JsonElement>($"/api/printers/fiscalTypes/{montenegro}")).EnumerateArray(), t => t.GetProperty("normalizedName").GetString() == "mojafirma.me");
            Assert.Equal(HttpStatusCode.UnprocessableEntity, nameless.StatusCode);
            Assert.Contains((await admin.GetFromJsonAsync<JsonElement>("/api/printers")).EnumerateArray(), p => p.GetProperty("id").GetString() == printer);
        }
    }
}
