/*
 * Keeps the device settings in memory as two parts: seven positional fields from the file's first
 * line, and a case-insensitive name-to-value map from the lines after it. GetConfig must run
 * before the properties mean anything; until then, fields read as empty text and named values as
 * null. Property setters change only memory. setSelectedEnv, updateListAcessPoints and
 * updateMinimizable rewrite the whole file through Save, which also persists any earlier setter
 * changes. The licence lives in its own file, and Encrypt/Decrypt hand text to SecretBox under a
 * key derived from a passphrase.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Dralaza.Pos.Framework.Helpers;

namespace Dralaza.Pos.Web.Helpers
{
    /// <summary>
    /// The device's own settings, read from posconfig.txt beside the program (or the file that
    /// DRALAZA_POS_CONFIG names). Its first line is
    /// "host-Name[,host-Name...];device id;broker account;broker secret;broker on;minimizable;broker host";
    /// the lines after it are Name=value pairs for the other settings. The licence is kept in
    /// licence.xml beside it.
    /// </summary>
    public static class ConfigHelper
    {
        /// <summary>
        /// Passphrase for the one-argument Encrypt; KeyFrom turns it into key bytes.
        /// </summary>
        private const string DefaultKey = "dralaza.pos.device";
        /// <summary>
        /// Serializes GetConfig and Save so that a file load and a file write do not interleave.
        /// </summary>
        private static readonly object Sync = new object();
        private static Dictionary<string, string> _values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// One slot per ';' field of the first line; GetConfig always replaces it with exactly
        /// seven.
        /// </summary>
        private static string[] _fields = new string[7];

        /// <summary>
        /// When the environment variable is set, its path is used whole; otherwise the file sits
        /// beside the executable.
        /// </summary>
        public static string ConfigPath => Environment.GetEnvironmentVariable("DRALAZA_POS_CONFIG") ?? Path.Combine(AppContext.BaseDirectory, "posconfig.txt");

        /// <summary>
        /// The licence follows the config file's directory, including when the environment variable
        /// moves it.
        /// </summary>
        private static string LicencePath => Path.Combine(Path.GetDirectoryName(Path.GetFullPath(ConfigPath)) ?? ".", "licence.xml");

        /// <summary>
        /// Not read from the file; callers set it directly.
        /// </summary>
        public static string BackEndHost { get; set; }

        public static string DBHost => Field(0);
        public static string DeviceId => Field(1);
        public static string RMQUsername => Field(2);
        public static string RMQPassword => Field(3);
        /// <summary>
        /// Flag is true only for text that bool.TryParse reads as true ("true", "True"); "1" or
        /// "yes" read as false.
        /// </summary>
        public static bool RMQEnable => Flag(Field(4));
        public static bool Minimizable => Flag(Field(5));
        public static string RMQServerHost => Field(6);

        public static string RMQHost => Value("RMQHost");
        /// <summary>
        /// Stored in memory only until the next Save writes the file.
        /// </summary>
        public static string IntegrationId { get => Value("IntegrationId"); set => _values["IntegrationId"] = value; }
        public static Guid? OrganizationalUnitId { get => GuidValue("OrganizationalUnitId"); set => _values["OrganizationalUnitId"] = value?.ToString(); }
        public static Guid? TenantId { get => GuidValue("TenantId"); set => _values["TenantId"] = value?.ToString(); }
        public static bool copyCommand => Flag(Value("CopyCommand"));
        public static bool WriteLogs => Flag(Value("WriteLogs"));
        public static bool OrderMode => Flag(Value("OrderMode"));
        public static bool PrintOneByOne => Flag(Value("PrintOneByOne"));
        public static bool printType2 => Flag(Value("PrintType2"));
        public static string pathImage2 => Value("PathImage2");
        /// <summary>1-based index of the fiscal printer address in use.</summary>
        public static int configIndex => int.TryParse(Value("ConfigIndex"), out var index) && index > 0 ? index : 1;
        public static string LicenceServer => Value("LicenceServer");

        /// <summary>When the stored licence runs out; null without a readable licence.</summary>
        public static DateTime? Expiration
        {
            get
            {
                // Any exception from reading the file or parsing the licence yields null instead
                // of propagating.
                try
                {
                    var licence = GetLicence();
                    return string.IsNullOrWhiteSpace(licence) ? null : Standard.Licensing.License.Load(licence).Expiration;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        /// <summary>Reads the settings file; a missing file leaves every setting empty.</summary>
        public static void GetConfig()
        {
            lock (Sync)
            {
                // A missing file gives no lines, so the first line is "", every field is empty and
                // the map is empty.
                var lines = File.Exists(ConfigPath) ? File.ReadAllLines(ConfigPath) : Array.Empty<string>();
                var fields = (lines.FirstOrDefault() ?? "").Split(';');
                // Parts beyond seven are dropped and missing ones become "": "a-Main;dev1" fills
                // fields 0 and 1 only.
                _fields = Enumerable.Range(0, 7).Select(i => i < fields.Length ? fields[i].Trim() : "").ToArray();
                // Lines without '=' are skipped. Each line is split at its first '=' so values may
                // contain '='. For duplicate keys, compared without case, the last line wins:
                // "WriteLogs=true" followed by "writelogs=false" gives false.
                _values = lines.Skip(1).Where(l => l.Contains('='))
                    .Select(l => l.Split('=', 2))
                    .GroupBy(p => p[0].Trim(), StringComparer.OrdinalIgnoreCase)
                    .ToDictionary(g => g.Key, g => g.Last()[1].Trim(), StringComparer.OrdinalIgnoreCase);
            }
        }

        /// <summary>Splits "host-Name,host-Name" into (host, name) pairs; the name follows the last '-'.</summary>
        public static List<Tuple<string, string>> allEnvironments(string dbHost) =>
            (dbHost ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                .Select(entry => entry.LastIndexOf('-') is var dash && dash > 0
                    ? Tuple.Create(entry.Substring(0, dash), entry.Substring(dash + 1))
                    : Tuple.Create(entry, entry))
                .ToList();

        /// <summary>The host of the selected environment, else of the first, else localhost.</summary>
        public static string GetSelectedEnvironment(List<Tuple<string, string>> environments)
        {
            // A missing or non-numeric SelectedEnv means 0. An index outside the list, such as 5
            // with two entries, makes ElementAtOrDefault return null, so the first host is used;
            // an empty list gives "localhost".
            var selected = int.TryParse(Value("SelectedEnv"), out var index) ? index : 0;
            return environments.ElementAtOrDefault(selected)?.Item1 ?? environments.FirstOrDefault()?.Item1 ?? "localhost";
        }

        public static object ListEnvironments()
        {
            var selected = int.TryParse(Value("SelectedEnv"), out var index) ? index : 0;
            // An out-of-range SelectedEnv marks no entry as selected.
            return allEnvironments(DBHost).Select((e, i) => new { index = i, host = e.Item1, name = e.Item2, selected = i == selected }).ToList();
        }

        public static bool setSelectedEnv(int env)
        {
            // Checked against the current DBHost list before the file is rewritten.
            if (env < 0 || env >= allEnvironments(DBHost).Count) return false;
            _values["SelectedEnv"] = env.ToString(CultureInfo.InvariantCulture);
            return Save();
        }

        /// <summary>Replaces the list of database access points; changeSelected goes back to the first.</summary>
        public static bool updateListAcessPoints(string value, bool changeSelected)
        {
            // Text with no entries (null, empty or only commas) is rejected before anything
            // changes.
            if (allEnvironments(value).Count == 0) return false;
            _fields[0] = value.Trim();
            // Without changeSelected the old index stays; if it now points past the list,
            // GetSelectedEnvironment falls back to the first host.
            if (changeSelected) _values["SelectedEnv"] = "0";
            return Save();
        }

        public static object updateMinimizable(bool allow)
        {
            // Stored as text that Flag reads back, so the result reflects what Minimizable returns
            // after the save.
            _fields[5] = allow ? "true" : "false";
            return new { value = Save() && Minimizable };
        }

        /// <summary>
        /// An empty string when the file is absent; Expiration and the validator treat that as no
        /// licence.
        /// </summary>
        public static string GetLicence() => File.Exists(LicencePath) ? File.ReadAllText(LicencePath) : "";

        public static bool SetLicence(string licence)
        {
            // Overwrites any existing licence; null is written as an empty file.
            File.WriteAllText(LicencePath, licence ?? "");
            return true;
        }

        public static bool DeleteLic()
        {
            if (File.Exists(LicencePath)) File.Delete(LicencePath);
            return true;
        }

        /// <summary>AES under the device's default key; base64 of IV and cipher text.</summary>
        public static string Encrypt(string plainText) => Encrypt(plainText, DefaultKey);

        /// <summary>
        /// A null plain text is encrypted as the empty string.
        /// </summary>
        public static string Encrypt(string plainText, string key) => SecretBox.Encrypt(plainText ?? "", KeyFrom(key));

        /// <summary>The plain text, or an empty string when the text was not made with this key.</summary>
        public static string Decrypt(string cipherText, string key) => SecretBox.TryOpen(cipherText, KeyFrom(key), out var plain) ? plain : "";

        /// <summary>
        /// A fixed salt makes the same key text always give the same bytes, so text opens only
        /// under the key text it was encrypted with.
        /// </summary>
        private static byte[] KeyFrom(string key) => SecretBox.DeriveKey(key, "dralaza.pos");

        private static bool Save()
        {
            lock (Sync)
            {
                // The file is rewritten from memory: the fields joined by ';', then one Name=value
                // line per map entry. Lines that had no '=' are gone afterwards. An I/O error
                // throws rather than returning false.
                File.WriteAllLines(ConfigPath, new[] { string.Join(";", _fields) }.Concat(_values.Select(v => $"{v.Key}={v.Value}")));
                return true;
            }
        }

        /// <summary>
        /// ElementAtOrDefault guards an index past the array, and a null slot reads as "".
        /// </summary>
        private static string Field(int index) => _fields.ElementAtOrDefault(index) ?? "";

        /// <summary>
        /// Absent names give null, which makes Flag false and GuidValue null.
        /// </summary>
        private static string Value(string name) => _values.TryGetValue(name, out var value) ? value : null;

        private static Guid? GuidValue(string name) => Guid.TryParse(Value(name), out var id) ? id : null;

        private static bool Flag(string value) => bool.TryParse(value, out var flag) && flag;
    }
}
