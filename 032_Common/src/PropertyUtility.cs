using System;
using System.Linq.Expressions;

namespace Common
{
    public static class PropertyUtility
    {
        /// <summary>
        /// Name of the property a lambda reads, e.g. <c>() => item.State</c> gives "State".
        /// </summary>
        public static string GetPropertyName<T>(Expression<Func<T>> propertyExpression)
        {
            return GetPropertyName((LambdaExpression)propertyExpression);
        }

        public static string GetPropertyName(LambdaExpression propertyExpression)
        {
            var body = propertyExpression.Body;
            // A value-type property read through a lambda returning object arrives boxed.
            if (body is UnaryExpression unary && unary.NodeType == ExpressionType.Convert)
                body = unary.Operand;

            var member = body as MemberExpression;
            if (member == null)
                throw new ArgumentException("The expression does not read a property", nameof(propertyExpression));

            return member.Member.Name;
        }
    }
}
