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
            var member = propertyExpression.Body as MemberExpression;
            if (member == null)
                throw new ArgumentException("The expression does not read a property", nameof(propertyExpression));

            return member.Member.Name;
        }
    }
}
