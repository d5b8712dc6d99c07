using System;
using PrilaDex.Common.Wpf.Validation.ErrorInformation;

namespace PrilaDex.Common.Wpf.Validation.Attributes
{
    /// <summary>
    /// The base of the validation attributes of view model properties: IsValid checks a value and
    /// ErrorMessage tells why it failed (ErrorMessageFormatKey names its resource text).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public abstract class ValidationAttribute : Attribute
    {
        public string ErrorMessage { get; set; }

        public string ErrorMessageFormatKey { get; set; }

        /// <summary>How serious a failed check is; an error unless the property says otherwise.</summary>
        public ErrorSeverity Severity { get; set; } = ErrorSeverity.Error;

        public abstract bool IsValid(object propertyValue);
    }
}
