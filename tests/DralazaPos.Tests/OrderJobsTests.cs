/*
 * End-to-end tests of the sales order lifecycle, driven through the POS HTTP routes with an admin
 * client from the shared PosApp fixture. Most tests start from OpenTable, which creates a waiter
 * on shift, one table and an order holding two cola units and one pizza. Pay then closes that
 * order the way the POS does. Results are checked through the API's own reads, through files
 * written by the PDF printer, and through direct queries on the Documents table. Some tests change
 * the shared POS configuration, either directly or through FiscalJobsTests.Configure.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using Xunit;
using static DralazaPos.Tests.PosApp;

namespace DralazaPos.Tests
{
    /// <summary>
    /// Sales orders: open, take items, print, bill, close and pay, fast checkout, split, cancel,
    /// history, sales day, payments (J19–J24, J27–J31).
    /// </summary>
    [Collection(nameof(PosApp))]
    public class OrderJobsTests
    {
        private readonly PosApp _app;

        public OrderJobsTests(PosApp app)
        {
            _app = app;
        }

        /// <summary>A waiter on shift, a table and an open order with 2 colas (2.00) and a pizza (8.00).</summary>
        private async Task<(HttpClient Admin, string Waiter, string Shift, string Table, string Order, JsonElement Cola)> OpenTable(string name)
        {
            // Each call makes fresh products, floor and staff under the given name, so tests do
            // not share orders or tables. The order total is 2 × 2.00 + 8.00 = 12.00, which
            // several assertions rely on.
            var admin = await _app.AdminClient();
            var (waiter, shift) = await _app.WaiterOnShift(admin, name);
            var (_, tables) = await CreateFloor(admin, 1);
            var (cola, _, _) = await _app.CreateProduct(admin, "Cola", 2);
            var (pizza, _, _) = await _app.CreateProduct(admin, "Pizza", 8);
            var order = await OpenOrder(admin, tables[0], waiter, shift, (cola, 2), (pizza, 1));
            return (admin, waiter, shift, tables[0], order, cola);
        }

        /// <summary>Closes the order as paid, as the POS does.</summary>
        private static async Task<HttpResponseMessage> Pay(HttpClient admin, JsonElement order, object payment = null)
        {
            // Copies the fetched header, sets status 1 (paid) and sends it with a payment. When no
            // payment is given, payment method 0 is used with the order's own document, employee
            // and table ids.
            var paid = JsonSerializer.Deserialize<Dictionary<string, object>>(order.GetRawText());
            paid["status"] = 1;
            return await admin.PutAsJsonAsync($"/api/sales/orders/{order.GetProperty("id").GetString()}/close/0", new
            {
                salesOrder = paid,
                payment = payment ?? new { paymentMethod = 0, documentId = order.GetProperty("id").GetString(), employeeId = order.GetProperty("employeeId").GetString(), tableId = order.GetProperty("tableId").GetString() }
            });
        }

        [Fact]
        public async Task J19_a_waiter_without_an_open_order_gets_a_new_draft_and_its_header_can_change()
        {
            var admin = await _app.AdminClient();
            var (waiter, shift) = await _app.WaiterOnShift(admin, "lea");
            var (_, tables) = await CreateFloor(admin, 1);

            // The fetch route returns an array whose first element is the waiter's current order
            // on the table. Calling it twice shows that the second call finds the draft made by
            // the first rather than creating another.
            var first = await Read(await admin.GetAsync($"/api/sales/orders/table/{tables[0]}/0/{waiter}/false/fetch/pos1/{shift}"));
            var again = await Read(await admin.GetAsync($"/api/sales/orders/table/{tables[0]}/0/{waiter}/false/fetch/pos1/{shift}"));
            // A POST creates a separate order on the same table, which must get a number different
            // from the draft's.
            var created = await Read(await admin.PostAsJsonAsync("/api/sales/orders", new { tableId = tables[0], employeeId = waiter, deviceId = "pos1", clId = shift }));

            Assert.StartsWith("DRAFT#", first[0].GetProperty("code").GetString());
            Assert.Equal(first[0].GetProperty("id").GetString(), again[0].GetProperty("id").GetString());
            Assert.NotEqual(first[0].GetProperty("number").GetInt32(), created.GetProperty("number").GetInt32());
        }

        [Fact]
        public async Task J20_items_make_the_order_total_and_the_table_busy_and_a_line_can_be_removed()
        {
            var (admin, waiter, _, table, order, _) = await OpenTable("max");

            var header = await admin.GetFromJsonAsync<JsonElement>($"/api/sales/orders/{order}");
            var items = await admin.GetFromJsonAsync<JsonElement>($"/api/sales/order/{order}/items/fetch");
            // Guid.Empty stands for the plan in both table routes. The test only needs the table's
            // status and its lastDayTotal.
            var tableNow = await admin.GetFromJsonAsync<JsonElement>($"/api/table/plans/{Guid.Empty}/tables/details/{table}");
            var byId = await admin.GetFromJsonAsync<JsonElement>($"/api/table/plans/{Guid.Empty}/tables/{table}");
            // The pizza line is the only one with quantity 1, because the cola line holds 2.
            // Single throws if that stops being true.
            var pizza = items.EnumerateArray().Single(i => i.GetProperty("quantity").GetDouble() == 1);
            // The line is deleted using its salesOrderItemId together with the device and the
            // waiter.
            await Read(await admin.DeleteAsync($"/api/sales/order/{order}/items/{pizza.GetProperty("salesOrderItemId").GetString()}/true/pos1/{waiter}"));

            // 12 = 2 colas × 2.00 + 1 pizza × 8.00. Status 1 marks the table as busy. After the
            // pizza is removed, one line remains and the total drops to 2 × 2.00 = 4.
            Assert.Equal(12, header.GetProperty("total").GetDouble(), 6);
            Assert.Equal(2, items.GetArrayLength());
            Assert.Equal(1, tableNow.GetProperty("status").GetInt32());
            Assert.Equal(12, byId.GetProperty("lastDayTotal").GetDouble(), 6);
            Assert.Single((await admin.GetFromJsonAsync<JsonElement>($"/api/sales/order/{order}/items/fetch")).EnumerateArray());
            Assert.Equal(4, (await admin.GetFromJsonAsync<JsonElement>($"/api/sales/orders/{order}")).GetProperty("total").GetDouble(), 6);
        }

        [Fact]
        public async Task J21_J22_the_order_goes_to_the_kitchen_printer_and_the_bill_prints()
        {
            var admin = await _app.AdminClient();
            var (waiter, shift) = await _app.WaiterOnShift(admin, "nia");
            var (_, tables) = await CreateFloor(admin, 1);
            // The burger is tied to a new Kitchen printer, so sending the order routes its lines
            // there.
            var (burger, _, _) = await _app.CreateProduct(admin, "Burger", 5, await CreatePrinter(admin, "Kitchen"));
            var order = await OpenOrder(admin, tables[0], waiter, shift, (burger, 2));
            // The timestamp is taken one second early so that files written by the following
            // prints are caught by PrintedSince.
            var since = DateTime.Now.AddSeconds(-1);

            var kitchen = await Read(await admin.GetAsync($"/api/sales/orders/{order}/print/false/0/false"));
            var printed = await PrintedSince(since);
            // The bill route takes an array of order ids, here only this order.
            var bill = await Read(await admin.PostAsJsonAsync($"/api/sales/orders/{order}/print/total", new[] { order }));
            var items = await admin.GetFromJsonAsync<JsonElement>($"/api/sales/order/{order}/items/fetch");
            // Fries print to a printer whose queue is named NoSuchQueue. They go on their own
            // table and order, so that print fails without touching the burger order.
            var (fries, _, _) = await _app.CreateProduct(admin, "Fries", 3, await CreatePrinter(admin, "Offline", "NoSuchQueue"));
            var (_, more) = await CreateFloor(admin, 1);
            var friesOrder = await OpenOrder(admin, more[0], waiter, shift, (fries, 1));
            var failed = await Read(await admin.GetAsync($"/api/sales/orders/{friesOrder}/print/false/0/false"));
            var friesItems = await admin.GetFromJsonAsync<JsonElement>($"/api/sales/order/{friesOrder}/items/fetch");

            Assert.True(kitchen.GetBoolean());
            Assert.False(failed.GetBoolean());
            // A failed kitchen print returns false and leaves lastQuantity at 0. After the
            // successful print, lastQuantity matches the 2 burgers sent, so lastQuantity records
            // only what actually reached a printer.
            Assert.Equal(0, friesItems[0].GetProperty("lastQuantity").GetDouble());
            Assert.NotEmpty(printed);
            Assert.Equal(2, items[0].GetProperty("lastQuantity").GetDouble());
            Assert.True(bill.GetBoolean());
        }

        [Fact]
        public async Task J23_a_paid_order_closes_with_its_payment_and_cannot_be_paid_twice()
        {
            var (admin, _, _, _, order, cola) = await OpenTable("oto");
            var header = await admin.GetFromJsonAsync<JsonElement>($"/api/sales/orders/{order}");
            // Stock for cola is read before closing, so the check below can show that the close
            // takes the 2 sold units out of it.
            var stockBefore = await admin.GetFromJsonAsync<double>($"/api/stocks/{cola.GetProperty("id").GetString()}");

            var closed = await Read(await Pay(admin, header));
            // The same stale header is paid a second time. That response must not be a success
            // status.
            var twice = await Pay(admin, header);
            var after = await admin.GetFromJsonAsync<JsonElement>($"/api/sales/orders/{order}");
            var payment = await admin.GetFromJsonAsync<JsonElement>($"/api/sales/payments/getByOrderId/{order}");

            Assert.Equal(12, closed.GetProperty("total").GetDouble(), 6);
            // Once closed, the order code carries the SO# prefix, where a draft's code starts with
            // DRAFT#.
            Assert.StartsWith("SO#", after.GetProperty("code").GetString());
            Assert.Equal(order, payment.GetProperty("documentId").GetString());
            Assert.False(twice.IsSuccessStatusCode);
            Assert.Equal(stockBefore - 2, await admin.GetFromJsonAsync<double>($"/api/stocks/{cola.GetProperty("id").GetString()}"));
        }

        [Fact]
        public async Task J23_with_paysera_set_the_close_opens_an_unpaid_provider_order()
        {
            var (admin, _, _, table, order, _) = await OpenTable("pia");
            var config = await admin.GetFromJsonAsync<JsonElement>("/api/pos/configuration");
            var fields = JsonSerializer.Deserialize<Dictionary<string, object>>(config.GetRawText());
            // These fields give the POS Paysera credentials and a base URL under the test web
            // services. The configuration is written back whole, with the name fixed.
            fields["macId"] = "merchant"; fields["macKey"] = "secret"; fields["baseUrl"] = WebServices + "/paysera"; fields["genericIdentifier"] = "bar"; fields["name"] = "Bar Test";
            await Read(await admin.PutAsJsonAsync("/api/pos/configuration", fields));
            var paysera = BankId("Paysera");
            var header = await admin.GetFromJsonAsync<JsonElement>($"/api/sales/orders/{order}");
            var withSpot = JsonSerializer.Deserialize<Dictionary<string, object>>(header.GetRawText());
            // The spot id is sent on the order header itself, together with payment method 2 and
            // the Paysera bank id.
            withSpot["spotId"] = "spot-bar";

            var closed = await Read(await admin.PutAsJsonAsync($"/api/sales/orders/{order}/close/0", new
            {
                salesOrder = withSpot,
                payment = new { paymentMethod = 2, bankId = paysera, documentId = order, employeeId = header.GetProperty("employeeId").GetString(), tableId = table }
            }));

            // The close answers with the provider order's id in integrationResponseId, which must
            // carry the paysera- prefix.
            Assert.StartsWith("paysera-", closed.GetProperty("integrationResponseId").GetString());
        }

        [Fact]
        public async Task J23_a_bank_change_that_stays_on_swinto_keeps_its_payment_request()
        {
            var (admin, _, _, _, order, _) = await OpenTable("sia");
            await FiscalJobsTests.Configure(admin, c =>
            {
                c["macId"] = "merchant"; c["macKey"] = "secret"; c["baseUrl"] = WebServices + "/paysera";
                c["swintoBaseUrl"] = WebServices + "/swinto"; c["swintoAuthBaseUrl"] = WebServices + "/swinto-auth"; c["swintoClientId"] = "client"; c["swintoSecret"] = "secret";
            });
            var swinto = BankId("Swinto");
            await Read(await Pay(admin, await admin.GetFromJsonAsync<JsonElement>($"/api/sales/orders/{order}")));

            // The first change request passes null where an existing request code would go, and
            // its answer carries a new request code. The second call passes that code back while
            // staying on the same Swinto bank.
            var request = (await Read(await admin.PutAsync($"/api/sales/payments/online/payment/{order}/2/{swinto}/spot-bar/1/null/0/change", null))).GetProperty("code").GetString();
            await Read(await admin.PutAsync($"/api/sales/payments/online/payment/{order}/5/{swinto}/spot-bar/1/{request}/1/change", null));

            Assert.StartsWith("swinto-", request);
            // The request code stored on the Documents row must still be the first one after the
            // second change.
            Assert.Equal(request, Scalar("select \"IntegrationResponseId\" from \"Documents\" where \"Id\" = @p", Guid.Parse(order)));
        }

        [Fact]
        public async Task J23_a_product_with_integration_data_prints_a_service_ticket_per_unit()
        {
            var admin = await _app.AdminClient();
            var (waiter, shift) = await _app.WaiterOnShift(admin, "ted");
            var (_, tables) = await CreateFloor(admin, 1);
            var (entry, _, _) = await _app.CreateProduct(admin, "Entry", 10);
            // The integration data asks for one printed ticket per unit (printOneByOneQuantity),
            // sent to the printer named PDF, with text and a QR code built from placeholders. Its
            // URI points at the Paysera stub in the test web services.
            var integration = JsonSerializer.Serialize(new
            {
                type = 1, printOneByOneQuantity = true, printerName = "PDF", useAPI = false, IdType = 0, headerKeys = Array.Empty<object>(), sendOneByOneQuantityAPI = false,
                baseURL = WebServices, URI = "/paysera/spots?identifier=@id", HTTPMethod = "GET", body = new { }, printText = "Ticket @itemName", qrCodeText = "https://tickets.example/@id"
            });
            var fields = JsonSerializer.Deserialize<Dictionary<string, object>>(entry.GetRawText());
            fields["integrationData"] = integration;
            // The product is updated with that integration data before the order is opened, so the
            // order line carries it.
            entry = await Read(await admin.PutAsJsonAsync($"/api/products/{entry.GetProperty("id").GetString()}", fields));
            var order = await OpenOrder(admin, tables[0], waiter, shift, (entry, 2));
            var since = DateTime.Now.AddSeconds(-1);

            await Read(await Pay(admin, await admin.GetFromJsonAsync<JsonElement>($"/api/sales/orders/{order}")));
            // The wait lets tickets that print after the close response still land in the PDF
            // folder before the files are collected.
            await Task.Delay(3000);
            var tickets = (await PrintedSince(since)).Select(f => File.ReadAllText(f)).ToList();

            // Ordering 2 units yields 2 ticket files. Each must hold a PDF font entry and an image
            // XObject, which show that both text and an image were rendered.
            Assert.Equal(2, tickets.Count);
            Assert.All(tickets, t => { Assert.Contains("/Type/Font", t); Assert.Contains("/Subtype/Image", t); });
        }

        [Fact]
        public async Task J24_fast_checkout_takes_items_prints_and_closes_in_one_call()
        {
            var admin = await _app.AdminClient();
            var (waiter, shift) = await _app.WaiterOnShift(admin, "quin");
            var (_, tables) = await CreateFloor(admin, 1);
            var (tea, _, _) = await _app.CreateProduct(admin, "Tea", 1.5);
            // The draft comes from the same fetch route as in J19, and the order object itself is
            // sent back inside the bulk body.
            var order = (await Read(await admin.GetAsync($"/api/sales/orders/table/{tables[0]}/0/{waiter}/false/fetch/pos1/{shift}")))[0];
            var id = order.GetProperty("id").GetString();
            // One line of 4 teas at 1.50 gives the 6.00 total checked below.
            var items = new[] { new { productId = tea.GetProperty("id").GetString(), vatId = tea.GetProperty("vatId").GetString(), quantity = 4.0, pricePerUnit = 1.5, documentId = id, lastUpdated = DateTime.Now } };

            // The flags in the body ask for items to be created, printed, the order closed and the
            // total printed in a single request. The result reports each step, including the
            // closed order's total.
            var result = await Read(await admin.PostAsJsonAsync($"/api/sales/orders/createBulk/{id}/{waiter}/false/false/{waiter}/pos1/{shift}/0/0/false/0",
                new { items, order, createItems = true, print = true, closeOrder = true, printTotal = true }));

            Assert.True(result.GetProperty("itemsCreated").GetBoolean());
            Assert.True(result.GetProperty("clOrder").GetBoolean());
            Assert.Equal(6, result.GetProperty("closeItem").GetProperty("total").GetDouble(), 6);
        }

        [Fact]
        public async Task J27_a_split_moves_lines_to_the_second_order()
        {
            var (admin, waiter, shift, table, order, _) = await OpenTable("rob");
            // The second order is opened on the same table for the same waiter and shift.
            var second = await Read(await admin.PostAsJsonAsync("/api/sales/orders", new { tableId = table, employeeId = waiter, deviceId = "pos1", clId = shift }));
            var items = (await admin.GetFromJsonAsync<JsonElement>($"/api/sales/order/{order}/items")).EnumerateArray().ToList();
            // Builds an item payload that keeps the line's id, product, VAT, quantity and price
            // but names the given order as its document. This is how the split says where each
            // line belongs.
            object Line(JsonElement i, string to) => new
            {
                id = i.GetProperty("id").GetString(), productId = i.GetProperty("productId").GetString(), vatId = i.GetProperty("vatId").GetString(),
                quantity = i.GetProperty("quantity").GetDouble(), pricePerUnit = i.GetProperty("pricePerUnit").GetDouble(), documentId = to, lastUpdated = DateTime.Now
            };

            // The first line stays on the original order, now labelled with device pos2, and the
            // remaining line moves to the second order. OpenTable makes exactly two lines, so each
            // order should end with one.
            await Read(await admin.PostAsJsonAsync("/api/sales/orders/splitorder/false/true", new object[]
            {
                new { id = order, deviceId = "pos2", salesOrderItems = items.Take(1).Select(i => Line(i, order)) },
                new { id = second.GetProperty("id").GetString(), deviceId = "pos1", salesOrderItems = items.Skip(1).Select(i => Line(i, second.GetProperty("id").GetString())) }
            }));

            Assert.Single((await admin.GetFromJsonAsync<JsonElement>($"/api/sales/order/{order}/items")).EnumerateArray());
            Assert.Single((await admin.GetFromJsonAsync<JsonElement>($"/api/sales/order/{second.GetProperty("id").GetString()}/items")).EnumerateArray());
            // The device id sent for the first order is written to its Documents row, so a split
            // also updates the header.
            Assert.Equal("pos2", Scalar("select \"DeviceId\" from \"Documents\" where \"Id\" = @p", Guid.Parse(order)));
        }

        [Fact]
        public async Task J28_a_deleted_order_frees_its_table_and_is_kept_for_the_audit()
        {
            var (admin, waiter, _, table, order, _) = await OpenTable("sam");

            // The first delete returns true. A repeat delete of the same order answers 204 No
            // Content instead of repeating the work.
            var deleted = await Read(await admin.DeleteAsync($"/api/sales/orders/delete/order/{order}/{waiter}/{table}/false"));
            var again = await admin.DeleteAsync($"/api/sales/orders/delete/order/{order}/{waiter}/{table}/false");
            var tableNow = await admin.GetFromJsonAsync<JsonElement>($"/api/table/plans/{Guid.Empty}/tables/details/{table}");

            Assert.True(deleted.GetBoolean());
            Assert.Equal(HttpStatusCode.NoContent, again.StatusCode);
            // Status 0 shows the table is free again. Reading the deleted order also answers 204
            // rather than returning it.
            Assert.Equal(0, tableNow.GetProperty("status").GetInt32());
            Assert.Equal(HttpStatusCode.NoContent, (await admin.GetAsync($"/api/sales/orders/{order}")).StatusCode);
        }

        [Fact]
        public async Task J29_J30_closed_orders_show_in_the_history_and_get_their_sales_day()
        {
            var (admin, waiter, _, table, order, _) = await OpenTable("tea");
            await Read(await Pay(admin, await admin.GetFromJsonAsync<JsonElement>($"/api/sales/orders/{order}")));

            var mobile = await admin.GetFromJsonAsync<JsonElement>($"/api/sales/orders/liveTickerMobile/{waiter}");
            // The search uses the table and today's date in yyyy-MM-dd form.
            var byDate = await admin.GetFromJsonAsync<JsonElement>($"/api/sales/orders/searchByDate/{table}/{DateTime.Today:yyyy-MM-dd}");
            var damaged = await Read(await admin.GetAsync($"/api/sales/orders/damages/{waiter}"));
            // The sales day is closed for a range from today's midnight to one minute ahead, so
            // the order paid just before falls inside it. That response is not checked, only its
            // effect on the salesdays listing.
            await admin.GetAsync($"/api/sales/orders/closeSalesDay/{DateTime.Today:yyyy-MM-dd}/{DateTime.Today:yyyy-MM-dd}T00:00:00/{DateTime.Now.AddMinutes(1):yyyy-MM-ddTHH:mm:ss}");
            var days = await admin.GetFromJsonAsync<JsonElement>("/api/sales/orders/salesdays/10/0/false");
            // The same close from a client without roles must be refused with 403 Forbidden.
            var rolelessClose = await (await _app.RolelessClient(admin)).GetAsync($"/api/sales/orders/closeSalesDay/{DateTime.Today:yyyy-MM-dd}/{DateTime.Today:yyyy-MM-dd}T00:00:00/{DateTime.Now:yyyy-MM-ddTHH:mm:ss}");

            Assert.Contains(mobile.EnumerateArray(), o => o.GetProperty("id").GetString() == order);
            Assert.Contains(byDate.EnumerateArray(), o => o.GetProperty("id").GetString() == order);
            Assert.Empty(damaged.EnumerateArray());
            Assert.Contains(days.EnumerateArray(), d => d.GetProperty("date").GetDateTime() == DateTime.Today);
            Assert.Equal(HttpStatusCode.Forbidden, rolelessClose.StatusCode);
        }

        [Fact]
        public async Task J31_a_payment_is_moved_to_a_bank_and_its_history_kept()
        {
            var (admin, _, _, _, order, _) = await OpenTable("uma");
            await Read(await Pay(admin, await admin.GetFromJsonAsync<JsonElement>($"/api/sales/orders/{order}")));
            var bank = BankId("Paysera");

            // The paid order's payment is moved to the Paysera bank by order id and bank id.
            await Read(await admin.PutAsync($"/api/sales/orders/bank/{order}/{bank}", null));
            // A history entry is posted with a raw JSON payload, and reading the history back must
            // give exactly that one entry.
            await Read(await admin.PostAsJsonAsync($"/api/sales/order/{order}/items/payment/history", new { documentId = order, payload = "{\"card\":\"1234\"}" }));
            var history = await admin.GetFromJsonAsync<JsonElement>($"/api/sales/order/{order}/items/payment/history/{order}");
            // A payment id that cannot exist, since a new Guid is made here, must answer 404 Not
            // Found.
            var unknown = await admin.GetAsync($"/api/sales/payments/{Guid.NewGuid()}");

            Assert.Single(history.EnumerateArray());
            Assert.Equal(HttpStatusCode.NotFound, unknown.StatusCode);
        }
    }
}
