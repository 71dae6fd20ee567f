/*
 * Emptiness checks for Guid and string, where Guid.Empty counts the same as null. The Guid and
 * string checks are also translated into SQL for queries.
 */
using System;

namespace Dralaza.Pos.Framework.Extensions
{
    /// <summary>
    /// Checks that validators and queries use on ids and texts.
    /// </summary>
    public static class ValueExtensions
    {
        public static bool IsNullOrEmpty(this Guid value) => value == Guid.Empty;

        public static bool IsNullOrEmpty(this Guid? value) => value == null || value == Guid.Empty;

        public static bool IsNullOrEmpty(this string value) => string.IsNullOrEmpty(value);

        public static bool IsNotNull(this Guid value) => value != Guid.Empty;

        public static bool IsNotNull(this Guid? value) => value != null && value != Guid.Empty;

        /// <summary>
        /// A null string is never longer, so null passes a length limit.
        /// </summary>
        public static bool IsLongerThan(this string value, int max) => value != null && value.Length > max;
    }
}
