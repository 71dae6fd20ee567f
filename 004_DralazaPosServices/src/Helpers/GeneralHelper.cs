/*
 * Two static helpers: a reflection property copy and a seven-digit code hashed from a time, an
 * order number and an index.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Dralaza.Pos.Services.Helpers
{
    public class GeneralHelper
    {
        /// <summary>
        /// Copies each public readable and writable property of T, so reference-typed values end up
        /// shared with the source; T needs a public parameterless constructor.
        /// </summary>
        public static T Clone<T>(T source)
        {
            var properties = typeof(T).GetProperties();
            T clone = Activator.CreateInstance<T>();

            foreach (var property in properties)
            {
                if (property.CanRead && property.CanWrite)
                {
                    property.SetValue(clone, property.GetValue(source));
                }
            }

            return clone;
        }

        public static string GenerateUniqueId(int orderNumber, int index, DateTime dateTime)
        {
            long unixTimeMillis = new DateTimeOffset(dateTime.ToUniversalTime()).ToUnixTimeMilliseconds();
            // The hash input is plain concatenation, e.g. millis 1000, order 42, index 3 give
            // "100042/3".
            string input = unixTimeMillis.ToString() + orderNumber.ToString() + "/" + index;

            using (SHA256 sha256 = SHA256.Create())
            {
                byte[] hashBytes = sha256.ComputeHash(Encoding.UTF8.GetBytes(input));

                // Takes the first four hash bytes as an int and drops the sign; the remainder
                // below 10,000,000 has at most seven digits, padded to exactly seven, e.g. 123
                // becomes "0000123".
                int hashValue = BitConverter.ToInt32(hashBytes, 0);
                hashValue = Math.Abs(hashValue);
                int tenDigitCode = hashValue % 10000000;
                string result = tenDigitCode.ToString().PadLeft(7, '0');

                return result;
            }
        }
    }
}
