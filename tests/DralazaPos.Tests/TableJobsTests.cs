/*
 * Integration tests drive the table, transfer and reservation HTTP endpoints through an admin
 * client from the shared PosApp fixture. Because the fixture is shared, each test first builds its
 * own plan with CreateFloor, so its counts and lookups only cover that plan. Later tests also
 * create waiters on shift, products and an open order, then check totals, owners and bookings
 * through the API's JSON replies.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using Xunit;
using static DralazaPos.Tests.PosApp;

namespace DralazaPos.Tests
{
    /// <summary>Table plans and tables, floor view, transfers between waiters, reservations (J15–J18).</summary>
    [Collection(nameof(PosApp))]
    public class TableJobsTests
    {
        private readonly PosApp _app;

        public TableJobsTests(PosApp app)
        {
            _app = app;
        }

        [Fact]
        public async Task J15_a_plan_gets_numbered_tables_and_a_table_is_switched_off()
        {
            var admin = await _app.AdminClient();
            // CreateFloor's table list is indexed at 0 and 1 below, so it must return at least two
            // table ids.
            var (planId, tables) = await CreateFloor(admin, 2);

            var many = await Read(await admin.GetAsync($"/api/table/plans/{planId}/tables/createMany/2?tablePlanId={planId}"));
            await Read(await admin.PutAsync($"/api/table/plans/{planId}/tables/{tables[0]}/deactivate", null));
            var listed = await admin.GetFromJsonAsync<JsonElement>($"/api/table/plans/{planId}/tables");

            Assert.Equal(2, many.GetArrayLength());
            // Four rows means the two tables from CreateFloor plus the two from createMany; the
            // deactivated table is still listed.
            Assert.Equal(4, listed.GetArrayLength());
            // Distinct numbers show that createMany continues the plan's numbering instead of
            // restarting it.
            Assert.Equal(4, listed.EnumerateArray().Select(t => t.GetProperty("number").GetInt32()).Distinct().Count());
            Assert.False(listed.EnumerateArray().Single(t => t.GetProperty("id").GetString() == tables[0]).GetProperty("active").GetBoolean());
        }

        [Fact]
        public async Task J16_the_floor_shows_a_busy_table_with_its_open_total()
        {
            var admin = await _app.AdminClient();
            var (waiter, shift) = await _app.WaiterOnShift(admin, "ida");
            var (planId, tables) = await CreateFloor(admin, 2);
            var (cola, _, _) = await _app.CreateProduct(admin, "Cola", 2);
            var (pizza, _, _) = await _app.CreateProduct(admin, "Pizza", 8);
            // Expected open total: 2 Cola at 2 plus 1 Pizza at 8 gives 2*2 + 8 = 12.
            await OpenOrder(admin, tables[0], waiter, shift, (cola, 2), (pizza, 1));

            var busy = await Read(await admin.GetAsync($"/api/table/plans/{planId}/tables/status/{tables[0]}"));
            // The floor view for this waiter must report the same open total on the busy table's
            // row as the single-table status call.
            var floor = await admin.GetFromJsonAsync<JsonElement>($"/api/table/plans/{planId}/tables/{Guid.Empty}/fetch/{waiter}/true/0/true");

            Assert.Equal(12, busy.GetProperty("activeTotal").GetDouble());
            Assert.Equal(waiter, busy.GetProperty("employee").GetProperty("id").GetString());
            var row = floor.EnumerateArray().Single(t => t.GetProperty("id").GetString() == tables[0]);
            Assert.Equal(12, row.GetProperty("activeTotal").GetDouble());
        }

        [Fact]
        public async Task J17_an_approved_transfer_moves_the_order_to_the_other_waiter_and_table()
        {
            var admin = await _app.AdminClient();
            var (from, shift) = await _app.WaiterOnShift(admin, "jon");
            var (to, toShift) = await _app.WaiterOnShift(admin, "kim");
            var (_, tables) = await CreateFloor(admin, 2);
            var (tea, _, _) = await _app.CreateProduct(admin, "Tea", 1.5);
            var orderId = await OpenOrder(admin, tables[0], from, shift, (tea, 2));

            // The request asks to move the order from table 0 under the first waiter to table 1
            // under the second.
            var request = await Read(await admin.PostAsJsonAsync("/api/table/transfer/confirm", new
            {
                fromEmployeeId = from, toEmployeeId = to, fromTableId = tables[0], toTableId = tables[1], salesOrderId = orderId, date = DateTime.Now
            }));
            var waiting = await admin.GetFromJsonAsync<JsonElement>($"/api/table/transfer/confirm/{to}");
            // Approving uses the request id from the previous reply and the receiving waiter's
            // shift; only after this call do the order's owner and table change.
            await Read(await admin.PutAsync($"/api/table/transfer/confirm/{request.GetProperty("id").GetString()}/0/{toShift}/pos2", null));
            var order = await admin.GetFromJsonAsync<JsonElement>($"/api/sales/orders/{orderId}");

            // The receiving waiter is new to this test, so exactly one pending request is
            // expected.
            Assert.Single(waiting.EnumerateArray());
            Assert.Equal(to, order.GetProperty("employeeId").GetString());
            Assert.Equal(tables[1], order.GetProperty("tableId").GetString());
        }

        [Fact]
        public async Task J18_a_reservation_holds_its_table_and_counts_for_its_client()
        {
            var admin = await _app.AdminClient();
            var (planId, tables) = await CreateFloor(admin, 2);
            // Three days ahead at 20:00 local time; the day string built from it keys the fetch
            // and table routes below.
            var date = DateTime.Today.AddDays(3).AddHours(20);
            var day = date.ToString("yyyy-MM-dd");

            var reservation = await Read(await admin.PostAsJsonAsync("/api/reservations", new
            {
                reservation = new { name = "Dinner", numberPersons = 4, date },
                reservationClient = new { name = "Mr Smith", phone = "044" },
                reservationTableIds = new[] { tables[0] }
            }));
            var listed = await admin.GetFromJsonAsync<JsonElement>($"/api/reservations/fetch/{day}");
            // Asking for 20:00 on that day must list the booked table with that time in
            // reservationTimes.
            var planTables = await admin.GetFromJsonAsync<JsonElement>($"/api/reservations/tables/{planId}/{day}/20:00");
            var status = await Read(await admin.GetAsync($"/api/reservations/clients/status/{reservation.GetProperty("reservationClientId").GetString()}"));
            // A random client id must give an empty list rather than a count of zero.
            var unknownClient = await Read(await admin.GetAsync($"/api/reservations/clients/status/{Guid.NewGuid()}"));

            Assert.Contains(listed.EnumerateArray(), r => r.GetProperty("id").GetString() == reservation.GetProperty("id").GetString());
            Assert.Equal("20:00", planTables.EnumerateArray().Single(t => t.GetProperty("tableId").GetString() == tables[0]).GetProperty("reservationTimes").GetString());
            // The client created with the reservation has exactly one booking counted.
            Assert.Equal(1, status.GetProperty("list")[0].GetProperty("count").GetInt32());
            Assert.Empty(unknownClient.GetProperty("list").EnumerateArray());
        }
    }
}
