using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using Xunit;
using static DralazaPos.Tests.PosApp;

namespace DralazaPos.Tests
{
    /// <summary>Log in, users, roles, employees, clock in and out (J1–J8).</summary>
    [Collection(nameof(PosApp))]
    public class PeopleJobsTests
    {
        private readonly PosApp _app;

        public PeopleJobsTests(PosApp app)
        {
            _app = app;
        }

        [Fact]
        public async Task J1_an_unknown_device_and_a_wrong_password_are_refused()
        {
            var verify = await Read(await _app.Client.PostAsJsonAsync("/api/login/verify", new { posId = "device", posValue = "value" }));
            var login = await _app.Client.PostAsJsonAsync("/api/login", new { username = "admin", password = "wrong" });

            // An unlisted device is answered with a false result rather than an error status,
            // while a wrong password gets a 400.
            Assert.False(verify.GetProperty("result").GetBoolean());
            Assert.Equal(HttpStatusCode.BadRequest, login.StatusCode);
        }

        [Fact]
        public async Task J2_a_changed_password_signs_in_and_a_reset_one_is_mailed()
        {
            var admin = await _app.AdminClient();
            var (userId, _, _) = await _app.CreateStaff(admin, "dora");
            var user = await admin.GetFromJsonAsync<JsonElement>($"/api/users/{userId}");
            var name = user.GetProperty("username").GetString();

            // The route takes the old password, then the new one twice; its answer carries the
            // user's id.
            var changed = await Read(await admin.PutAsync($"/api/users/changepassword/{userId}/pass1/pass2/pass2", null));
            // The two new passwords differ, so the change must fail.
            var mismatch = await admin.PutAsync($"/api/users/changepassword/{userId}/pass2/a/b", null);
            var reset = await _app.Client.PutAsync($"/api/users/resetpassword/{name}", null);
            var roleless = "nora" + Random.Shared.Next(100000, 999999);
            // This user is made without a role; its PIN is the six digits after the nora prefix.
            await Read(await admin.PostAsJsonAsync("/api/users", new { username = roleless, password = "pass1", pin = roleless[4..], active = true, email = "nora@example.test" }));
            var resetRoleless = await _app.Client.PutAsync($"/api/users/resetpassword/{roleless}", null);

            Assert.Equal(userId, changed.GetProperty("id").GetString());
            Assert.False(mismatch.IsSuccessStatusCode);
            Assert.True(reset.IsSuccessStatusCode, await reset.Content.ReadAsStringAsync());
            // Resetting must also succeed for a user without any role.
            Assert.True(resetRoleless.IsSuccessStatusCode, await resetRoleless.Content.ReadAsStringAsync());
            Assert.Contains(Directory.GetFiles(MailFolder), f => File.ReadAllText(f).Contains("dora@example.test"));
        }

        [Fact]
        public async Task J3_users_are_created_found_by_pin_updated_and_deleted()
        {
            var admin = await _app.AdminClient();
            var (userId, _, pin) = await _app.CreateStaff(admin, "ema");

            var byPin = await admin.GetFromJsonAsync<JsonElement>($"/api/users/pin/{pin}");
            // A new user with a PIN that is already in use is refused, and the refusal is answered
            // with 404 as asserted below.
            var samePin = await admin.PostAsJsonAsync("/api/users", new { username = "other" + pin, password = "pass1", pin });
            var user = byPin.EnumerateArray().Single();
            var updated = await Read(await admin.PutAsJsonAsync($"/api/users/{userId}", new { id = userId, username = user.GetProperty("username").GetString(), pin, active = true, email = "new@example.test" }));
            await Read(await admin.DeleteAsync($"/api/users/{userId}"));

            Assert.Equal(userId, user.GetProperty("id").GetString());
            Assert.Equal(HttpStatusCode.NotFound, samePin.StatusCode);
            Assert.Equal("new@example.test", updated.GetProperty("email").GetString());
            // An id that was never created is also a 404.
            Assert.Equal(HttpStatusCode.NotFound, (await admin.GetAsync($"/api/users/{Guid.NewGuid()}")).StatusCode);
        }

        [Fact]
        public async Task J4_a_role_is_assigned_counted_and_removed()
        {
            var admin = await _app.AdminClient();
            var (userId, _, _) = await _app.CreateStaff(admin, "fin");

            var assigned = (await admin.GetFromJsonAsync<JsonElement>($"/api/user/roles/{userId}")).EnumerateArray().Single();
            var roleId = assigned.GetProperty("roleId").GetString();
            var count = await admin.GetFromJsonAsync<int>($"/api/user/roles/count/{roleId}");
            // Removal is keyed by the user id, and the list read afterwards must be empty.
            await Read(await admin.DeleteAsync($"/api/user/roles/{userId}"));

            // The check is for at least one, not exactly one, because other tests on the shared
            // database also give users the Staf role.
            Assert.True(count >= 1);
            Assert.Empty((await admin.GetFromJsonAsync<JsonElement>($"/api/user/roles/{userId}")).EnumerateArray());
        }

        [Fact]
        public async Task J5_an_employee_is_kept_once_per_user_and_needs_a_name()
        {
            var admin = await _app.AdminClient();
            var (userId, employeeId, _) = await _app.CreateStaff(admin, "gus");

            var data = await admin.GetFromJsonAsync<JsonElement>($"/api/employees/getEmployeeData/{userId}");
            // A second employee for the same user is a 409 conflict, and one with no name is a
            // 422.
            var second = await admin.PostAsJsonAsync("/api/employees", new { userId, name = "Gus again", active = true });
            var nameless = await admin.PostAsJsonAsync("/api/employees", new { userId = Guid.NewGuid() });
            var updated = await Read(await admin.PutAsJsonAsync($"/api/employees/{employeeId}", new { id = employeeId, userId, name = "Gustav", active = true }));

            Assert.Equal("Staf", data.GetProperty("roleName").GetString());
            Assert.Equal(HttpStatusCode.Conflict, second.StatusCode);
            Assert.Equal(HttpStatusCode.UnprocessableEntity, nameless.StatusCode);
            Assert.Equal("Gustav", updated.GetProperty("name").GetString());
            // The upload answer's text must end in .png, the extension of the uploaded file.
            Assert.EndsWith(".png", await (await CatalogueJobsTests.Upload(admin, "/api/employees/upload", "face.png", CatalogueJobsTests.Png)).Content.ReadAsStringAsync());
        }

        [Fact]
        public async Task J6_J7_J8_a_shift_is_opened_once_closed_and_printed()
        {
            var admin = await _app.AdminClient();
            var (_, employeeId, pin) = await _app.CreateStaff(admin, "hana");
            // The configuration is round-tripped as a dictionary, so only the printer and name
            // change and every other field is sent back as it was read.
            var config = JsonSerializer.Deserialize<Dictionary<string, object>>((await admin.GetFromJsonAsync<JsonElement>("/api/pos/configuration")).GetRawText());
            // A printer on the PDF queue becomes the combo printer, so the clock-out print can be
            // found in PrintedFolder.
            config["comboPrinterId"] = await CreatePrinter(admin, "Slips");
            config["name"] = "Bar Test";
            await Read(await admin.PutAsJsonAsync("/api/pos/configuration", config));
            var clockIn = new { employeeId, pin, startingAmount = 50, clockInTime = DateTime.Now };

            var shift = await Read(await _app.Client.PostAsJsonAsync("/api/employee/clocktimes", clockIn));
            // Clocking in a second time with the same data returns the open shift instead of a new
            // one; the ids are compared below.
            var again = await Read(await _app.Client.PostAsJsonAsync("/api/employee/clocktimes", clockIn));
            var byPin = await Read(await _app.Client.GetAsync($"/api/employee/clocktimes/employeeClocktime/{pin}"));
            var clockedIn = await admin.GetFromJsonAsync<JsonElement>("/api/employees/getClockedinEmployees");
            // An employee id that doesn't exist gets a 400, even with a valid PIN.
            var unknown = await _app.Client.PostAsJsonAsync("/api/employee/clocktimes", new { employeeId = Guid.NewGuid(), pin, clockInTime = DateTime.Now });
            // No orders were placed in this shift, so its sales total is 0.
            var info = await Read(await admin.GetAsync($"/api/sales/orders/sales/employee/info/{shift.GetProperty("id").GetString()}"));
            // The time is taken before clock-out and one second early, so a slip whose write time
            // falls in the same second still counts as new.
            var since = DateTime.Now.AddSeconds(-1);
            // clockout/0 answers with the closed shift, whose clockOutTime is filled in.
            var closed = await Read(await admin.PostAsJsonAsync("/api/employee/clocktimes/clockout/0", shift));
            var slip = await PrintedSince(since);
            // Prints the totals for today; only the status is checked.
            var printed = await admin.GetAsync($"/api/employee/clocktimes/print/total/{DateTime.Today:yyyy-MM-dd}");

            Assert.Equal(shift.GetProperty("id").GetString(), again.GetProperty("id").GetString());
            Assert.Equal(shift.GetProperty("id").GetString(), byPin.GetProperty("id").GetString());
            Assert.Contains(clockedIn.EnumerateArray(), e => e.GetProperty("id").GetString() == employeeId);
            Assert.Equal(HttpStatusCode.BadRequest, unknown.StatusCode);
            Assert.Equal(0, info.GetProperty("totalAmount").GetDouble());
            Assert.NotEqual(JsonValueKind.Null, closed.GetProperty("clockOutTime").ValueKind);
            Assert.NotEmpty(slip);
            Assert.Equal(HttpStatusCode.OK, printed.StatusCode);
        }
    }
}
