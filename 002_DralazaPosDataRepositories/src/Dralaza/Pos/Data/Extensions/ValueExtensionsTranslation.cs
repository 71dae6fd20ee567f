/*
 * Lets EF Core run the ValueExtensions IsNullOrEmpty and IsNotNull overloads inside SQL. Register
 * declares each overload as a database function whose translation Translate builds. It has to run
 * while the model is built, before any query uses these methods.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Dralaza.Pos.Framework.Extensions;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Query.SqlExpressions;

namespace Dralaza.Pos.Data.Extensions
{
    /// <summary>
    /// Lets queries use the id and text checks (IsNullOrEmpty, IsNotNull) on columns: each becomes
    /// "x IS NULL OR x = empty" in SQL, or its negation.
    /// </summary>
    public static class ValueExtensionsTranslation
    {
        public static void Register(ModelBuilder builder)
        {
            // The name filter leaves out IsLongerThan, which therefore has no SQL form.
            var methods = typeof(ValueExtensions).GetMethods(BindingFlags.Public | BindingFlags.Static)
                .Where(m => m.Name == nameof(ValueExtensions.IsNullOrEmpty) || m.Name == nameof(ValueExtensions.IsNotNull));
            foreach (var method in methods)
            {
                // The first parameter's type, with Nullable unwrapped, picks the empty value: Guid
                // and Guid? both give Guid, and string gives string.
                var type = Nullable.GetUnderlyingType(method.GetParameters()[0].ParameterType) ?? method.GetParameters()[0].ParameterType;
                // IsNotNull is the negation of IsNullOrEmpty, so both share one translation.
                var negate = method.Name == nameof(ValueExtensions.IsNotNull);
                builder.HasDbFunction(method).HasTranslation(args => Translate(args[0], type, negate));
            }
        }

        private static SqlExpression Translate(SqlExpression value, Type type, bool negate)
        {
            // The empty constant takes the column's type mapping, so a string column is compared
            // with '' and a Guid column with Guid.Empty, each in the column's SQL type.
            var empty = new SqlConstantExpression(Expression.Constant(type == typeof(string) ? "" : (object)Guid.Empty), value.TypeMapping);
            var nullOrEmpty = new SqlBinaryExpression(ExpressionType.OrElse,
                new SqlUnaryExpression(ExpressionType.Equal, value, typeof(bool), null),
                new SqlBinaryExpression(ExpressionType.Equal, value, empty, typeof(bool), null),
                typeof(bool), null);
            // NOT wraps the whole OR, giving NOT (x IS NULL OR x = empty).
            return negate ? new SqlUnaryExpression(ExpressionType.Not, nullOrEmpty, typeof(bool), null) : nullOrEmpty;
        }
    }
}
