using System;
using System.Security.Cryptography;
using System.Text;

namespace Dralaza.Pos.Framework.Helpers
{
    /// <summary>
    /// AES-CBC under a key derived from a password (base64 of IV and cipher text). The payment
    /// providers' secrets are stored this way in the configuration row, under the key derived from
    /// the DRALAZA_POS_SECRET setting, and opened again for a call; a value that was never
    /// encrypted is used as it stands.
    /// </summary>
    public static class SecretBox
    {
        private static readonly byte[] ProviderKey =
            DeriveKey(Environment.GetEnvironmentVariable("DRALAZA_POS_SECRET") ?? "dralaza-pos", "dralaza.pos.providers");

        public static byte[] DeriveKey(string password, string salt) =>
            Rfc2898DeriveBytes.Pbkdf2(password ?? "", Encoding.UTF8.GetBytes(salt), 10000, HashAlgorithmName.SHA256, 32);

        internal static string Encrypt(string plain) => Encrypt(plain, ProviderKey);

        internal static string Open(string stored) =>
            string.IsNullOrEmpty(stored) || !TryOpen(stored, ProviderKey, out var plain) ? stored : plain;

        public static string Encrypt(string plain, byte[] key)
        {
            using var aes = Aes.Create();
            aes.Key = key;
            aes.GenerateIV();
            var cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(plain), aes.IV);
            var all = new byte[aes.IV.Length + cipher.Length];
            aes.IV.CopyTo(all, 0);
            cipher.CopyTo(all, aes.IV.Length);
            return Convert.ToBase64String(all);
        }

        /// <summary>False when the text was not made with this key.</summary>
        public static bool TryOpen(string stored, byte[] key, out string plain)
        {
            try
            {
                var all = Convert.FromBase64String(stored);
                using var aes = Aes.Create();
                aes.Key = key;
                plain = Encoding.UTF8.GetString(aes.DecryptCbc(all.AsSpan(16), all.AsSpan(0, 16)));
                return true;
            }
            catch (Exception ex) when (ex is FormatException || ex is CryptographicException || ex is ArgumentException)
            {
                plain = null;
                return false;
            }
        }
    }
}
