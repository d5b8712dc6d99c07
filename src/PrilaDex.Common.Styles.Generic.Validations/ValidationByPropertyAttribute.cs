using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace PrilaDex.Common.Styles.Generic.Validations
{
    /// <summary>
    /// Marks a view model property whose validation errors are set by the view model itself: kept per
    /// view model and property (SetError, ClearError), else the text of its &lt;Name&gt;Error property.
    /// As a validation attribute it gives that error to the view model's IDataErrorInfo and to the
    /// wizard's check before Next.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ValidationByPropertyAttribute : ValidationAttribute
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

        /// <summary>The error of the owner's property: the one set for it, else its &lt;Name&gt;Error property's text.</summary>
        public static string ErrorOf(object owner, string propertyName) =>
            GetError(owner, propertyName) ?? owner.GetType().GetProperty(propertyName + "Error")?.GetValue(owner, null) as string;

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            string error = ErrorOf(validationContext.ObjectInstance, validationContext.MemberName);
            return string.IsNullOrEmpty(error) ? ValidationResult.Success : new ValidationResult(error, new[] { validationContext.MemberName });
        }

        private static string PropertyName<T>(Expression<Func<T, object>> property)
        {
            var body = property.Body is UnaryExpression unary ? unary.Operand : property.Body;
            return (body as MemberExpression)?.Member.Name ?? throw new ArgumentException("The expression must name a property.", nameof(property));
        }
    }
}
