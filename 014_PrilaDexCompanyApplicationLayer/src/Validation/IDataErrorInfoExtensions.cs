/*
 * Runs the DataAnnotations validation attributes on an object's properties by reflection and
 * returns the first non-empty error message, or null when there is none. Properties are looked up
 * on the static type T, not on the runtime type.
 */
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;

namespace PrilaDex.Company.ApplicationLayer.Validation
{
    internal static class IDataErrorInfoExtensions
    {
        public static string GetFirstErrorText<T>(this T dataErrorInfo, string propertyName)
        {
            var property = typeof(T).GetProperty(propertyName);
            // An unknown property name yields null rather than an exception.
            if (property == null)
            {
                return null;
            }

            var propertyValue = property.GetValue(dataErrorInfo, null);
            // The whole object is the context's ObjectInstance, which ValidationMethodAttribute
            // needs in order to find its validation method.
            var validationContext = new ValidationContext(dataErrorInfo, null, null)
            {
                MemberName = propertyName
            };

            var validationErrors = from attribute in property.GetCustomAttributes(true).OfType<ValidationAttribute>()
                                   select attribute.GetValidationResult(propertyValue, validationContext) into x
                                   where x != null
                                   select x.ErrorMessage;

            // Results with empty messages are skipped, and attribute order is whatever reflection
            // returns.
            return validationErrors.FirstOrDefault(x => !string.IsNullOrEmpty(x));
        }

        public static string GetFirstErrorText<T>(this T dataErrorInfo)
        {
            // Evaluation is lazy, so properties after the first failing one are not validated.
            return typeof(T).GetProperties()
                            .Select(p => dataErrorInfo.GetFirstErrorText(p.Name))
                            .FirstOrDefault(err => !string.IsNullOrEmpty(err));
        }
    }
}
