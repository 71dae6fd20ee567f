/*
 * Builds identifiers. The default is a random GUID string. The SEVENDIGITS type gives a
 * seven-digit code taken from a SHA-256 hash of the time, order number and index, so equal inputs
 * always give the same code. ORDERITEMID is not handled and yields null.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Dralaza.Pos.Data.Helpers
{
    public enum IdType
    {
        ORDERITEMID,
        SEVENDIGITS,
        RANDOMUUID
    }
    public class GeneralHelper
    {
        public static string GenerateUniqueId(int orderNumber, int index,
            DateTime dateTime, IdType type = IdType.RANDOMUUID)
        {
            if (type == IdType.SEVENDIGITS)
            {
                // ToUniversalTime treats a DateTime of Unspecified kind as local time before the
                // Unix milliseconds are taken.
                var milliseconds = new DateTimeOffset(dateTime.ToUniversalTime()).ToUnixTimeMilliseconds();
                // For 1000 ms, order 42 and index 3 the hashed text is "100042/3".
                var input = milliseconds.ToString() + orderNumber.ToString() + "/" + index.ToString();

                using (var sha256 = SHA256.Create())
                {
                    byte[] hashBytes = sha256.ComputeHash(Encoding.UTF8.GetBytes(input));
                    int hashValue = BitConverter.ToInt32(hashBytes, 0);
                    hashValue = Math.Abs(hashValue);
                    // The remainder keeps the last seven decimal digits (0 to 9999999): 123456789
                    // gives 3456789, and 42 is padded to "0000042".
                    int result = hashValue % 10000000;
                    return result.ToString().PadLeft(7, '0');
                }
            }
            else if (type == IdType.RANDOMUUID)
                return Guid.NewGuid().ToString();

            return null;
        }
    }
}
