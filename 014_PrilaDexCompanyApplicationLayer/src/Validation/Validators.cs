/*
 * Validation attributes that delegate the check to a public method whose name is given in the
 * attribute, found by reflection on the validated object and called with the value. One variant
 * expects a bool method and formats the attribute's error message on false. The other expects a
 * method returning an error string, where null or whitespace means valid. Both wrap the call in
 * ValidationExtensions.ProtectCustomValidation.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using PrilaDex.Common.Styles.Generic.Commons;

namespace PrilaDex.Company.ApplicationLayer.Validation
{
    public abstract class ValidationMethodAttribute : ValidationAttribute
    {
        private readonly string _methodName;

        public ValidationMethodAttribute(string methodName)
        {
            _methodName = methodName;
        }

        /// <summary>
        /// Makes validation use the overload that supplies a ValidationContext, because the method
        /// is looked up on its ObjectInstance.
        /// </summary>
        public override bool RequiresValidationContext => true;

        public override bool IsValid(object value)
        {
            return base.IsValid(value);
        }

        protected T ExecuteMethod<T>(object value, ValidationContext validationContext)
        {
            // When ObjectInstance is null or no such method exists, the null result is cast to T.
            // For string that gives null, which counts as success. For bool, unboxing null throws
            // NullReferenceException inside the protected call.
            return (T)validationContext.ObjectInstance?.GetType()
                                       .GetMethod(_methodName)
                                       ?.Invoke(validationContext.ObjectInstance, new object[] { value });
        }
    }

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class ValidationWithPredicateMethodAttribute : ValidationMethodAttribute
    {
        public ValidationWithPredicateMethodAttribute(string methodName) : base(methodName)
        {
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            return ValidationExtensions.ProtectCustomValidation
            (
                () =>
                {
                    var isSuccess = ExecuteMethod<bool>(value, validationContext);

                    // The value's text is the argument to FormatErrorMessage. For example, an
                    // ErrorMessage of "{0} is invalid" with value 42 gives "42 is invalid".
                    return isSuccess ? ValidationResult.Success : new ValidationResult(this.FormatErrorMessage((value)?.ToString()));
                }
            );
        }
    }

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class ValidationWithDynamicErrorMethodAttribute : ValidationMethodAttribute
    {
        public ValidationWithDynamicErrorMethodAttribute(string methodName) : base(methodName)
        {
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            return ValidationExtensions.ProtectCustomValidation
            (
                () =>
                {
                    var errorMessage = ExecuteMethod<string>(value, validationContext);
                    // A whitespace-only message counts as success.
                    return string.IsNullOrWhiteSpace(errorMessage) == false ? new ValidationResult(errorMessage) : ValidationResult.Success;
                }
            );
        }
    }
}
