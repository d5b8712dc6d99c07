using System;
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace PrilaDex.Common.Styles.Generic.Commons
{
    /// <summary>
    /// Helpers of the validation of view models.
    /// </summary>
    public static class ValidationExtensions
    {
        /// <summary>
        /// Runs a custom check; a check that throws fails with the exception's message instead of
        /// breaking the binding that asked for it.
        /// </summary>
        public static ValidationResult ProtectCustomValidation(Func<ValidationResult> validation)
        {
            try
            {
                return validation();
            }
            catch (Exception e)
            {
                return new ValidationResult((e as TargetInvocationException)?.InnerException?.Message ?? e.Message);
            }
        }
    }
}
