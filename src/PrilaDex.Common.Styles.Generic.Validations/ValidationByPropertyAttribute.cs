using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace PrilaDex.Common.Styles.Generic.Validations
{
    /// <summary>
    /// Marks a view model property whose validation errors are set by the view model itself
    /// (SetError, ClearError), and keeps those errors per view model and property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ValidationByPropertyAttribute : Attribute
    {
        private static readonly ConditionalWeakTable<object, Dictionary<string, string>> errors =
            new ConditionalWeakTable<object, Dictionary<string, string>>();

        public static void SetError<T>(T owner, Expression<Func<T, object>> property, string message)
        {
            var ownerErrors = errors.GetOrCreateValue(owner);
            lock (ownerErrors)
            {
                ownerErrors[PropertyName(property)] = message;
            }
        }

        public static void ClearError<T>(T owner, Expression<Func<T, object>> property)
        {
            if (errors.TryGetValue(owner, out var ownerErrors))
            {
                lock (ownerErrors)
                {
                    ownerErrors.Remove(PropertyName(property));
                }
            }
        }

        public static void ClearAllErrors(object owner)
        {
            if (errors.TryGetValue(owner, out var ownerErrors))
            {
                lock (ownerErrors)
                {
                    ownerErrors.Clear();
                }
            }
        }

        /// <summary>The error set for the property of the owner; null when there is none.</summary>
        public static string GetError(object owner, string propertyName)
        {
            if (errors.TryGetValue(owner, out var ownerErrors))
            {
                lock (ownerErrors)
                {
                    return ownerErrors.TryGetValue(propertyName, out var message) ? message : null;
                }
            }

            return null;
        }

        private static string PropertyName<T>(Expression<Func<T, object>> property)
        {
            var body = property.Body is UnaryExpression unary ? unary.Operand : property.Body;
            return (body as MemberExpression)?.Member.Name ?? throw new ArgumentException("The expression must name a property.", nameof(property));
        }
    }
}
