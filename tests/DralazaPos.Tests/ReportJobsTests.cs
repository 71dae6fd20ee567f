/*
 * Exercises the report routes against the shared program instance. Each test builds its own
 * waiter, products and orders through the HTTP routes, then closes or posts them. It then reads
 * reports for today and checks the totals those documents imply. TwoPaidOrders is the common
 * setup, giving sales of 18 + 3 = 21 from one waiter, and the purchase, stock and invoice tests
 * add documents on top of it. All tests in the PosApp collection share one database, so most names
 * carry the test's prefix. Reports that cannot be narrowed to the test's own rows are checked with
 * lower bounds or membership instead of exact values.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using Xunit;
using static DralazaPos.Tests.PosApp;

namespace DralazaPos.Tests
{
    /// <summary>
    /// Reports and the mobile reporting app (J42–J56), each computed from orders, purchases and
    /// stock made first through the program's own routes.
    /// </summary>
    [Collection(nameof(PosApp))]
    public class ReportJobsTests
    {
        /// <summary>
        /// The one PosApp the collection fixture also gives StartTests; the program and its
        /// database outlive each single test.
        /// </summary>
        private readonly PosApp _app;
        /// <summary>
        /// From and To are today and tomorrow as yyyy-MM-dd path segments, so every report below
        /// covers what is dated today.
        /// </summary>
        private static readonly string From = DateTime.Today.ToString("yyyy-MM-dd");
        private static readonly string To = DateTime.Today.AddDays(1).ToString("yyyy-MM-dd");

        public ReportJobsTests(PosApp app)
        {
            _app = app;
        }

        /// <summary>A waiter with two paid orders: 2 soups and a steak (2 x 3 + 12 = 18) and 1 soup (3).</summary>
        private async Task<(HttpClient Admin, string Waiter, JsonElement Soup, JsonElement Steak)> TwoPaidOrders(string name)
        {
            // Each call builds fresh data: a new admin session, a new waiter clocked in, two new
            // tables, and two products each with its own VAT rate and category, so filters by
            // product, category or VAT id see only these lines.
            var admin = await _app.AdminClient();
            var (waiter, shift) = await _app.WaiterOnShift(admin, name);
            var (_, tables) = await CreateFloor(admin, 2);
            var (soup, _, _) = await _app.CreateProduct(admin, name + " soup", 3);
            var (steak, _, _) = await _app.CreateProduct(admin, name + " steak", 12);
            // Both orders are opened before either is closed, one per table; the first holds soup
            // 2 and steak 1 (6 + 12 = 18), the second soup 1 (3).
            foreach (var order in new[]
            {
                await OpenOrder(admin, tables[0], waiter, shift, (soup, 2), (steak, 1)),
                await OpenOrder(admin, tables[1], waiter, shift, (soup, 1))
            })
            {
                // The close route takes the whole order header, so it is read back, turned into a
                // dictionary and sent with status set to 1; tableId is taken from that header, not
                // from the table list.
                var header = JsonSerializer.Deserialize<Dictionary<string, object>>((await admin.GetFromJsonAsync<JsonElement>($"/api/sales/orders/{order}")).GetRawText());
                header["status"] = 1;
                // Payment method 0 is used for both orders, so the payment-method report below has
                // a single row and the cash report sees the full 21.
                await Read(await admin.PutAsJsonAsync($"/api/sales/orders/{order}/close/0", new
                {
                    salesOrder = header,
                    payment = new { paymentMethod = 0, documentId = order, employeeId = waiter, tableId = header["tableId"].ToString() }
                }));
            }
            return (admin, waiter, soup, steak);
        }

        [Fact]
        public async Task J42_J47_sales_totals_payment_methods_and_the_employee_report_add_up()
        {
            var (admin, waiter, _, _) = await TwoPaidOrders("amy");

            // All three reports are filtered by this waiter's id, so other tests' sales on the
            // same day stay out of the 18 + 3 = 21 expected.
            var totals = await admin.GetFromJsonAsync<JsonElement>($"/api/reports/sales/{From}/{To}/{waiter}/null/null/null/false/totals");
            var methods = await admin.GetFromJsonAsync<JsonElement>($"/api/reports/sales/{From}/{To}/{waiter}/null/null/false/payment/methods");
            var employee = (await admin.GetFromJsonAsync<JsonElement>($"/api/reports/employees/{From}/{To}/{waiter}/false"))[0];

            Assert.Equal(21, totals.GetProperty("total").GetDouble(), 6);
            Assert.Equal(21, methods.EnumerateArray().Single().GetProperty("total").GetDouble(), 6);
            Assert.Equal(21, employee.GetProperty("total").GetDouble(), 6);
            // Soup is expected on top although steak earns more (12 against 9): soup leads on
            // quantity, 3 against 1, and on lines, 2 against 1.
            Assert.Equal("amy soup", employee.GetProperty("topProduct").GetString());
        }

        [Fact]
        public async Task J43_J44_J49_J50_product_category_and_vat_reports_count_the_lines()
        {
            var (admin, _, soup, _) = await TwoPaidOrders("bob");
            var soupName = soup.GetProperty("name").GetString();

            // Filtered to the soup's id, the hourly quantities sum to 2 + 1 = 3 whatever hours the
            // two orders fell in.
            var hourly = await admin.GetFromJsonAsync<JsonElement>($"/api/reports/product/hourlySales/{From}/{To}/{soup.GetProperty("id").GetString()}/{Guid.Empty}/null/null/false/false");
            // The soup's category holds only soup, giving 3 units x 3 = 9; the steak's 12 sits in
            // its own category.
            var byCategory = await admin.GetFromJsonAsync<JsonElement>($"/api/reports/salesByCategory/{From}/{To}/{soup.GetProperty("categoryId").GetString()}/false");
            var vat = await admin.GetFromJsonAsync<JsonElement>($"/api/reports/vat/sales/{From}/{To}/{soup.GetProperty("vatId").GetString()}/null");

            Assert.Equal(3, hourly.EnumerateArray().Sum(r => r.GetProperty("quantity").GetDouble()));
            Assert.Equal(9, byCategory.EnumerateArray().Sum(r => r.GetProperty("total").GetDouble()), 6);
            // The VAT report is only searched for the soup's name in its raw text; no amount is
            // checked.
            Assert.Contains(soupName, vat.GetRawText());
        }

        [Fact]
        public async Task J43_the_hourly_product_report_keeps_apart_the_same_day_of_two_months()
        {
            var (admin, _, soup, _) = await TwoPaidOrders("dan");
            var soupId = soup.GetProperty("id").GetString();
            // Moves the second order, the only document with a soup line of quantity 1, back one
            // month and leaves the first on today; Scalar runs the update and its null result is
            // ignored.
            Scalar("update \"Documents\" set \"Date\" = \"Date\" - interval '1 month' where \"Id\" = (select \"DocumentId\" from \"DocumentItems\" where \"ProductId\" = @p and \"Quantity\" = 1)", Guid.Parse(soupId));

            // The range starts two months back so both dates fall inside it.
            var report = await admin.GetFromJsonAsync<JsonElement>($"/api/reports/product/hourly/sales/{DateTime.Today.AddMonths(-2):yyyy-MM-dd}/{To}/{soupId}");

            // Two items of 1 and 2, rather than one item of 3, show the two dates were grouped
            // apart; sorting removes any reliance on the report's row order.
            Assert.Equal(new[] { 1.0, 2.0 }, report.GetProperty("items").EnumerateArray().Select(i => i.GetProperty("quantity").GetDouble()).OrderBy(q => q));
        }

        [Fact]
        public async Task J45_J46_J53_purchases_stock_and_the_older_reports_follow_the_documents()
        {
            var (admin, waiter, soup, _) = await TwoPaidOrders("cal");
            var soupId = soup.GetProperty("id").GetString();
            var vendor = await Read(await admin.PostAsJsonAsync("/api/vendors", new { name = "Farm", fiscalNumber = "F1" }));
            // A purchase of 10 soups at 1.2 = 12 from a new vendor gets its line and is closed
            // before any report is read.
            var purchase = (await Read(await admin.PostAsJsonAsync("/api/vendor/purchases", new { vendorId = vendor.GetProperty("id").GetString(), date = DateTime.Now, employeeId = waiter, invoiceDate = DateTime.Now, invoiceNumber = "FARM-1" }))).GetProperty("id").GetString();
            await Read(await admin.PostAsJsonAsync($"/api/vendor/purchase/{purchase}/items", new[] { new { productId = soupId, quantity = 10, pricePerUnit = 1.2, vatId = soup.GetProperty("vatId").GetString(), documentId = purchase } }));
            await Read(await admin.PutAsync($"/api/vendor/purchases/{purchase}/close", null));
            // A stock change of -1 soup is built and closed the same way, under a description the
            // changes report is searched for.
            var change = (await Read(await admin.PostAsJsonAsync("/api/stock/changes", new { description = "cal breakage", employeeId = waiter, date = DateTime.Now }))).GetProperty("id").GetString();
            await Read(await admin.PostAsJsonAsync($"/api/stock/change/{change}/items", new { productId = soupId, quantity = -1, documentId = change }));
            await Read(await admin.PutAsync($"/api/stock/changes/{change}/close", null));

            var purchases = await admin.GetFromJsonAsync<JsonElement>($"/api/reports/old_purchases/{From}/{To}/{vendor.GetProperty("id").GetString()}");
            var posted = await admin.GetFromJsonAsync<JsonElement>($"/api/reports/purchases/{From}/{To}/{vendor.GetProperty("id").GetString()}/null/totals");
            var book = await admin.GetFromJsonAsync<JsonElement>($"/api/reports/purchaseBook/{From}/{To}");
            var changes = await admin.GetFromJsonAsync<JsonElement>($"/api/reports/stock/changes/{From}/{To}/null/null");
            var cash = await admin.GetFromJsonAsync<JsonElement>($"/api/reports/cash/sales/{From}/{To}/{waiter}/0");
            var stock = await admin.GetFromJsonAsync<JsonElement>($"/api/reports/stock/{To}/null/null");

            // Both purchase reports are filtered by this vendor, so each sees only FARM-1's 12.
            Assert.Equal(12, purchases.GetProperty("total").GetDouble(), 6);
            Assert.Equal(12, posted.GetProperty("total").GetDouble(), 6);
            Assert.Contains(book.EnumerateArray(), r => r.GetProperty("invoiceNumber").GetString() == "FARM-1");
            Assert.Contains(changes.EnumerateArray(), r => r.GetProperty("description").GetString() == "cal breakage");
            // The cash sales report for this waiter sees both paid orders, 18 + 3 = 21.
            Assert.Equal(21, cash.GetProperty("total").GetDouble(), 6);
            // Soup stock: 10 bought, 3 sold and 1 broken gives 10 - 3 - 1 = 6; Single also
            // requires exactly one row with the soup's name.
            Assert.Equal(6, stock.EnumerateArray().Single(r => r.GetProperty("productName").GetString() == soup.GetProperty("name").GetString()).GetProperty("quantity").GetDouble());
        }

        [Fact]
        public async Task J52_the_dashboard_counts_payments_as_cash_and_labels_purchases()
        {
            var (admin, waiter, soup, _) = await TwoPaidOrders("kit");
            var vendor = await Read(await admin.PostAsJsonAsync("/api/vendors", new { name = "Dairy", fiscalNumber = "D1" }));
            // This purchase of 1 soup at 2 gets a line but is never closed before the reports are
            // read.
            var purchase = (await Read(await admin.PostAsJsonAsync("/api/vendor/purchases", new { vendorId = vendor.GetProperty("id").GetString(), date = DateTime.Now, employeeId = waiter }))).GetProperty("id").GetString();
            await Read(await admin.PostAsJsonAsync($"/api/vendor/purchase/{purchase}/items", new[] { new { productId = soup.GetProperty("id").GetString(), quantity = 1, pricePerUnit = 2, vatId = soup.GetProperty("vatId").GetString(), documentId = purchase } }));

            // The same transactions route is read grouped by month for the cash total and by day
            // for the row types.
            var byMonth = await admin.GetFromJsonAsync<JsonElement>($"/api/sales/orders/transactions?from={From}&to={To}&group=Month");
            var rows = await admin.GetFromJsonAsync<JsonElement>($"/api/sales/orders/transactions?from={From}&to={To}&group=Day");

            // At least 21, not exactly: the month row also holds every other test's payments in
            // the shared database.
            Assert.True(byMonth.GetProperty("data")[0].GetProperty("cashTotal").GetDouble() >= 21);
            // Only membership is checked: both a sales row and a purchase row must appear among
            // the day's rows.
            var types = rows.GetProperty("data").EnumerateArray().Select(r => r.GetProperty("type").GetString()).ToList();
            Assert.Contains("Sales", types);
            Assert.Contains("Purchase", types);
        }

        [Fact]
        public async Task J54_J55_J56_the_mobile_app_admits_managers_only_and_shows_the_day()
        {
            var (admin, waiter, _, _) = await TwoPaidOrders("dan");
            // eve gets the Staf role and password pass1 from CreateStaff; her username is her name
            // plus the PIN, so it is read back from the user route before the login.
            var (staffUser, _, _) = await _app.CreateStaff(admin, "eve");
            var staffName = (await admin.GetFromJsonAsync<JsonElement>($"/api/users/{staffUser}")).GetProperty("username").GetString();

            var waiterLogin = await _app.Client.PostAsJsonAsync("/api/mobile/login", new { username = staffName, password = "pass1" });
            var stats = await admin.GetFromJsonAsync<JsonElement>($"/api/mobile/reports/sales/stats/{From}/{To}/false");
            var orders = await admin.GetFromJsonAsync<JsonElement>($"/api/mobile/reports/orders/{From}/{To}/0/100/false");
            var plans = await admin.GetFromJsonAsync<JsonElement>("/api/mobile/table/plans");

            // The Staf user is turned away with 400 on the mobile login, while the admin's token
            // opens the mobile reports.
            Assert.Equal(HttpStatusCode.BadRequest, waiterLogin.StatusCode);
            // A length over 2 only rules out an empty object or array; the stats' contents are not
            // checked.
            Assert.True(stats.GetRawText().Length > 2);
            // The orders route must list at least this test's two paid orders; other tests' orders
            // may add more.
            Assert.True(orders.GetProperty("salesOrderMobile").GetArrayLength() >= 2);
            // At least one plan, the floor this test created.
            Assert.True(plans.GetArrayLength() >= 1);
        }

        [Fact]
        public async Task J48_J51_regular_invoices_and_table_transfers_are_reported()
        {
            var admin = await _app.AdminClient();
            var (waiter, shift) = await _app.WaiterOnShift(admin, "fox");
            var (to, _) = await _app.WaiterOnShift(admin, "gus");
            var (_, tables) = await CreateFloor(admin, 2);
            var (cake, _, _) = await _app.CreateProduct(admin, "Cake", 4);
            // Two orders of 2 and 3 cakes at 4 (8 and 12) go on the same table, each closed before
            // the next is opened. Each is paid with a regular invoice to a client whose fiscal
            // number is FOX followed by the quantity, FOX2 and FOX3.
            foreach (var quantity in new[] { 2.0, 3.0 })
            {
                var order = await OpenOrder(admin, tables[0], waiter, shift, (cake, quantity));
                var header = JsonSerializer.Deserialize<Dictionary<string, object>>((await admin.GetFromJsonAsync<JsonElement>($"/api/sales/orders/{order}")).GetRawText());
                header["status"] = 1;
                await Read(await admin.PutAsJsonAsync($"/api/sales/orders/{order}/close/0", new
                {
                    salesOrder = header,
                    payment = new { paymentMethod = 0, documentId = order, employeeId = waiter, tableId = tables[0], regularInvoice = true, invoiceClient = new { name = "Fox Ltd", fiscalNumber = "FOX" + quantity } }
                }));
            }
            // Only FOX3's client is looked up, so its invoice total must be that order alone, 3 x
            // 4 = 12, not 8 + 12 = 20.
            var client = (await admin.GetFromJsonAsync<JsonElement>("/api/invoiceClients/searchByFiscal/FOX3")).GetProperty("id").GetString();
            // A third order, 1 cake on the second table, stays open and is logged as moved to the
            // first table and from fox to gus.
            var moved = await OpenOrder(admin, tables[1], waiter, shift, (cake, 1));
            await Read(await admin.PostAsJsonAsync("/api/table/transfer/confirm/log", new
            {
                fromEmployeeId = waiter, toEmployeeId = to, fromTableId = tables[1], toTableId = tables[0], salesOrderId = moved, date = DateTime.Now, reason = "end of shift"
            }));

            var invoices = await admin.GetFromJsonAsync<JsonElement>($"/api/reports/regular/invoices/total/{From}/{To}/{client}");
            var transfers = await admin.GetFromJsonAsync<JsonElement>($"/api/reports/table/transfers/{From}/{To}/null/null");

            Assert.Equal(12, invoices.GetProperty("total").GetDouble(), 6);
            // The transfer row is matched only by its reason text, anywhere in the row.
            Assert.Contains(transfers.EnumerateArray(), t => t.GetRawText().Contains("end of shift"));
        }
    }
}
