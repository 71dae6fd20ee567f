using System;

namespace Dralaza.Pos.Fiscalization.Helpers
{
    /// <summary>Conversions into the coupon's number formats.</summary>
    public static class Helper
    {
        /// <summary>An amount in minor units: 12.345 gives 1235.</summary>
        public static int ToInt(double amount) => (int)Math.Round(amount * 100, MidpointRounding.AwayFromZero);

        /// <summary>A stable number for an id: its first eight bytes.</summary>
        public static long ToLong(Guid id) => BitConverter.ToInt64(id.ToByteArray(), 0);
    }
}
