// Stand-in for Z.EntityFramework.Plus (not served here): the batch Update and Delete that the
// repositories call, handed on to EF Core's ExecuteUpdate and ExecuteDelete.
using System.Linq.Expressions;
using System.Reflection;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Query;

namespace Z.EntityFramework.Plus
{
    public static class BatchExtensions
    {
        /// <summary>
        /// Deletes every row the query selects in one statement; returns the number deleted.
        /// </summary>
        public static int Delete<T>(this IQueryable<T> query) where T : class => query.ExecuteDelete();

        /// <summary>
        /// Sets, on every row the query selects, the members that the member-init expression names
        /// (x => new T { A = ..., B = ... }); returns the number of rows updated.
        /// </summary>
        public static int Update<T>(this IQueryable<T> query, Expression<Func<T, T>> updateFactory) where T : class
        {
            if (updateFactory.Body is not MemberInitExpression init)
                throw new ArgumentException("The update must be a member initializer: x => new T { ... }", nameof(updateFactory));

            var source = updateFactory.Parameters[0];
            var calls = Expression.Parameter(typeof(SetPropertyCalls<T>), "s");
            Expression body = calls;
            foreach (var binding in init.Bindings.Cast<MemberAssignment>())
            {
                var memberType = binding.Member is PropertyInfo p ? p.PropertyType : ((FieldInfo)binding.Member).FieldType;
                var method = typeof(SetPropertyCalls<T>).GetMethods()
                    .First(m => m.Name == nameof(SetPropertyCalls<T>.SetProperty)
                                && m.GetParameters()[1].ParameterType.IsGenericType
                                && m.GetParameters()[1].ParameterType.GetGenericTypeDefinition() == typeof(Func<,>))
                    .MakeGenericMethod(memberType);
                var property = Expression.Lambda(Expression.MakeMemberAccess(source, binding.Member), source);
                var value = Expression.Lambda(Expression.Convert(binding.Expression, memberType), source);
                body = Expression.Call(body, method, property, value);
            }

            return query.ExecuteUpdate(Expression.Lambda<Func<SetPropertyCalls<T>, SetPropertyCalls<T>>>(body, calls));
        }
    }
}
