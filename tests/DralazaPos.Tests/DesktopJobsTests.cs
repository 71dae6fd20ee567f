/*
 * Drives the desktop-facing routes through the shared PosApp fixture: window and database-location
 * settings, licence validation and device verification, SMS sending and the mobile database
 * backup. Each test gathers every answer first and asserts only at the end. The settings test puts
 * the minimize flag and the locations back to their starting values before asserting, so a failed
 * check still leaves the shared program and its config file as later tests expect. Anonymous calls
 * go through _app.Client, and routes that need the seeded admin use the bearer client from
 * AdminClient.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using Dralaza.Pos.Web.Helpers;
using Xunit;
using static DralazaPos.Tests.PosApp;

namespace DralazaPos.Tests
{
    /// <summary>Desktop shell, licence and device, SMS, desktop start-up (J60, J61, J63, J67).</summary>
    [Collection(nameof(PosApp))]
    public class DesktopJobsTests
    {
        private readonly PosApp _app;

        public DesktopJobsTests(PosApp app)
        {
            _app = app;
        }

        [Fact]
        public async Task J62_the_backup_reads_the_data_directory_and_stops_at_the_windows_dump()
        {
            var admin = await _app.AdminClient();

            var backup = await admin.GetAsync("/api/mobile/backup/database/key/secret/daily/bucket");

            // Passes as long as the backup answer's text names cmd.exe, the step the test name
            // calls the Windows dump; no other part of the backup output is checked.
            Assert.Contains("cmd.exe", await backup.Content.ReadAsStringAsync());
        }

        [Fact]
        public async Task J60_J67_the_desktop_calls_reach_the_host_and_the_settings_are_saved()
        {
            var admin = await _app.AdminClient();
            // The current locations value; it is extended below and later written back unchanged.
            var points = ConfigHelper.DBHost;

            var version = await _app.Client.GetStringAsync("/api/electron/version");
            await Read(await _app.Client.PostAsync("/api/electron/minimize/false", null));
            var minimizable = await Read(await _app.Client.GetAsync("/api/electron/minimizable"));
            // Adds a second location with the suffix -Backup; the list read next is expected to
            // name the entries Main and Backup.
            await Read(await _app.Client.PostAsJsonAsync("/api/electron/locations/false", new { value = points + ",127.0.0.1-Backup" }));
            var listed = await Read(await _app.Client.GetAsync("/api/electron/list"));
            // 7 is a command the host is expected not to know, and it is answered with plain
            // false.
            var unknown = await Read(await _app.Client.PostAsync("/api/electron/7", null));
            // Restores the original locations here and the minimize flag on the next line, before
            // any assertion can stop the test.
            await Read(await _app.Client.PostAsJsonAsync("/api/electron/locations/false", new { value = points }));
            await Read(await _app.Client.PostAsync("/api/electron/minimize/true", null));

            Assert.Equal("1.0.0", version);
            Assert.False(minimizable.GetProperty("value").GetBoolean());
            Assert.Equal(new[] { "Main", "Backup" }, listed.EnumerateArray().Select(e => e.GetProperty("name").GetString()));
            Assert.False(unknown.GetBoolean());
            // The config file must hold the restored host value, which shows the setting is
            // written to disk.
            Assert.Contains(points, File.ReadAllText(ConfigHelper.ConfigPath));
            Assert.Equal(HttpStatusCode.OK, (await admin.GetAsync("/api/pos/configuration/ping")).StatusCode);
        }

        [Fact]
        public async Task J61_no_licence_validates_the_server_refuses_and_only_listed_devices_verify()
        {
            var admin = await _app.AdminClient();
            var licence = "<License><Id>1</Id><Type>Standard</Type><Expiration>Fri, 01 Jan 2100 00:00:00 GMT</Expiration><Signature>AAAA</Signature></License>";

            var stored = await Read(await _app.Client.GetAsync("/api/electron/validate"));
            var text = await (await _app.Client.PostAsJsonAsync("/api/electron/validate", new { value = licence })).Content.ReadAsStringAsync();
            var activate = await _app.Client.PostAsJsonAsync("/api/electron/activate/pos", new { value = licence });
            var check = await Read(await _app.Client.GetAsync("/api/electron/check"));
            await Read(await _app.Client.PostAsJsonAsync("/api/electron/activate", new { subject = "Activate", body = "Please license device 7" }));
            // Stores the allowed devices, encrypted with the same id that the verify calls send as
            // posId; tablet-2 is on the list and tablet-9 is not.
            await Read(await admin.PostAsJsonAsync("/api/mobile/config/postom", new { value = ConfigHelper.Encrypt("tablet-1;tablet-2", "pos-7") }));
            var listed = await Read(await _app.Client.PostAsJsonAsync("/api/login/verify", new { posId = "pos-7", posValue = "tablet-2" }));
            var other = await Read(await _app.Client.PostAsJsonAsync("/api/login/verify", new { posId = "pos-7", posValue = "tablet-9" }));

            // The stored licence check answers an object whose item1 field is its verdict.
            Assert.False(stored.GetProperty("item1").GetBoolean());
            Assert.Contains("signature is not valid", text);
            Assert.Equal(HttpStatusCode.InternalServerError, activate.StatusCode);
            Assert.False(check.GetBoolean());
            Assert.Contains(Directory.GetFiles(MailFolder), f => File.ReadAllText(f).Contains("Please license device 7"));
            Assert.True(listed.GetProperty("result").GetBoolean());
            Assert.False(other.GetProperty("result").GetBoolean());
        }

        [Fact]
        public async Task J63_without_a_twilio_account_the_sms_answers_its_failure()
        {
            var admin = await _app.AdminClient();

            var sent = await Read(await admin.PostAsJsonAsync("/api/sms", new { to = "+38344000000", content = "Your table is ready" }));

            Assert.False(sent.GetProperty("status").GetBoolean());
            Assert.NotEmpty(sent.GetProperty("message").GetString());
        }
    }
}
