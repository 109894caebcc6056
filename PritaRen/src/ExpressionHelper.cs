using System;
using System.Linq.Expressions;
using System.Reflection;

namespace PritaRen
{
    public static class ExpressionHelper
    {
        /// <summary>
        /// Get <see cref="MemberInfo"/> from generic class for a field, this is done according to this link
        /// http://stackoverflow.com/a/5137013/305862
        /// </summary>
        public static MemberInfo GetMemberInfoFromExpression<TClass>(this Expression<Func<TClass, object>> key) where TClass : class
        {
            // Handles only bodies of the form x => x.Member; with an object result, value-type
            // members arrive wrapped in a Convert node.
            var unaryExpression = key.Body as UnaryExpression;
            // A reference-type member is not wrapped, so the body is the member itself.
            if (unaryExpression == null)
            {
                return (key.Body as MemberExpression)?.Member;
            }

            var operand = unaryExpression.Operand as MemberExpression;
            if (operand == null)
            {
                return null;
            }

            return operand.Member;
        }

        public static Expression<Func<TClass, TMember>> GetExpressionFromMemberName<TClass, TMember>(string memberName) where TClass : class
        {
            return GetExpression<TClass, TMember>(typeof(TClass).GetProperty(memberName));
        }

        /// <summary>
        /// Builds the lambda through reflection with object as TMember, so the member is boxed or
        /// cast to object as the return type asks.
        /// </summary>
        public static Expression<Func<TClass, object>> GetExpressionFromMemberName<TClass>(string memberName) where TClass : class
        {
            var property = typeof(TClass).GetProperty(memberName);
            // Null when the property is missing; GetExpression then throws on the null property.
            return typeof(ExpressionHelper).GetMethod("GetExpression", new[] { typeof(PropertyInfo) })?.MakeGenericMethod(typeof(TClass), typeof(object)).Invoke(null, new object[] { property }) as Expression<Func<TClass, object>>;
        }

        public static Expression<Func<TClass, TMember>> GetExpression<TClass, TMember> (this PropertyInfo propertyInfo ) where TClass : class
        {
            // The parameter is named after the declaring type; the name does not affect
            // evaluation.
            var parameter = Expression.Parameter(typeof(TClass),propertyInfo.DeclaringType.Name);
            var property = Expression.Property(parameter, typeof(TClass), propertyInfo.Name);
            // The Convert node boxes or casts the member to TMember and throws at run time when no
            // conversion exists.
            var converted = Expression.Convert(property, typeof(TMember));
            return Expression.Lambda<Func<TClass, TMember>>(converted, parameter);
        }

        public static Expression<Func<TClass, TMember>> GetExpression<TClass, TMember>(this MemberInfo memberInfo) where TClass : class
        {
            var parameter = Expression.Parameter(typeof(TClass), memberInfo.DeclaringType.Name);
            var property = Expression.Property(parameter, typeof(TClass), memberInfo.Name);
            var converted = Expression.Convert(property, typeof(TMember));
            return Expression.Lambda<Func<TClass, TMember>>(converted, parameter);
        }
    }
}
