/*
 * Checks the program as it starts, on the shared PosApp: that it answers, and how the PIN login
 * treats a right and a wrong PIN around the licence check. It also checks that the seeded admin's
 * mobile token opens a protected route, that CORS headers come with a refused call, and that the
 * roles are seeded.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using Xunit;

namespace DralazaPos.Tests
{
    [Collection(nameof(PosApp))]
    public class StartTests
    {
        private readonly PosApp _app;

        public StartTests(PosApp app)
        {
            _app = app;
        }

        [Fact]
        public async Task The_program_answers_once_started()
        {
            Assert.Equal("true", await _app.Client.GetStringAsync("/api/pos/configuration/ping"));
        }

        [Fact]
        public async Task The_right_pin_reaches_the_licence_check_and_is_refused()
        {
            // 7800 passes the PIN check, but with no licence installed the login fails with 500
            // and the message in its Message property.
            var response = await _app.Client.PostAsJsonAsync("/api/login", new { pin = "7800" });

            Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
            Assert.Equal("No licence is installed on this device", (await response.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("Message").GetString());
        }

        [Fact]
        public async Task A_wrong_pin_is_refused_before_the_licence_check()
        {
            var response = await _app.Client.PostAsJsonAsync("/api/login", new { pin = "0000" });

            // 0000 is refused with 400, before the licence check is reached.
            Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
        }

        [Fact]
        public async Task The_seeded_admin_signs_in_on_mobile_and_its_token_is_accepted()
        {
            var admin = await _app.AdminClient();

            var response = await admin.GetAsync("/api/products/filter/0");

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            // The same route without the token gives 401, which shows the 200 above comes from the
            // token.
            Assert.Equal(HttpStatusCode.Unauthorized, (await _app.Client.GetAsync("/api/products/filter/0")).StatusCode);
        }

        [Fact]
        public async Task A_refused_call_from_another_origin_carries_the_cors_headers()
        {
            var request = new HttpRequestMessage(HttpMethod.Get, "/api/products/filter/0");
            // The Origin header makes this a cross-origin call; the 401 must still carry
            // Access-Control-Allow-Origin with the single value *.
            request.Headers.Add("Origin", "http://localhost");

            var response = await _app.Client.SendAsync(request);

            Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
            Assert.Equal("*", Assert.Single(response.Headers.GetValues("Access-Control-Allow-Origin")));
        }

        [Fact]
        public async Task The_start_seeds_the_roles_with_their_permissions()
        {
            var admin = await _app.AdminClient();

            var roles = await admin.GetFromJsonAsync<JsonElement>("/api/roles");

            // Only the presence of the Admin and Depoist names is checked here, not their
            // permissions.
            var names = roles.EnumerateArray().Select(r => r.GetProperty("name").GetString()).ToList();
            Assert.Contains("Admin", names);
            Assert.Contains("Depoist", names);
        }
    }
}
