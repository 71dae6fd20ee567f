using System;
using System.Security.Cryptography;
using System.Text;

namespace Dralaza.Pos.Framework.Helpers
{
    /// <summary>
    /// Encrypts the payment providers' secrets for storage in the configuration row (AES-CBC,
    /// key derived from the DRALAZA_POS_SECRET setting) and opens them again for a call. A value
    /// that was never encrypted is used as it stands.
    /// </summary>
    internal static class SecretBox
    {
        private static byte[] Key() =>
            Rfc2898DeriveBytes.Pbkdf2(Environment.GetEnvironmentVariable("DRALAZA_POS_SECRET") ?? "dralaza-pos",
                Encoding.UTF8.GetBytes("dralaza.pos.providers"), 10000, HashAlgorithmName.SHA256, 32);

        internal static string Encrypt(string plain)
        {
            using var aes = Aes.Create();
            aes.Key = Key();
            aes.GenerateIV();
            var cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(plain), aes.IV);
            var all = new byte[aes.IV.Length + cipher.Length];
            aes.IV.CopyTo(all, 0);
            cipher.CopyTo(all, aes.IV.Length);
            return Convert.ToBase64String(all);
        }

        internal static string Open(string stored)
        {
            if (string.IsNullOrEmpty(stored)) return stored;
            try
            {
                var all = Convert.FromBase64String(stored);
                using var aes = Aes.Create();
                aes.Key = Key();
                return Encoding.UTF8.GetString(aes.DecryptCbc(all.AsSpan(16), all.AsSpan(0, 16)));
            }
            catch (Exception ex) when (ex is FormatException || ex is CryptographicException || ex is ArgumentException)
            {
                return stored;
            }
        }
    }
}
