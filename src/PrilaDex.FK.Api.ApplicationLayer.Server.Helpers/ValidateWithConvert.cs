using System.Linq;
using FluentValidation;
using PrilaDex.Common.Interfaces.Validation;

namespace PrilaDex.FK.Api.ApplicationLayer.Server.Helpers
{
    /// <summary>Runs a FluentValidation validator and hands its failures on as the program's
    /// ValidationResult: warnings (Severity.Warning) apart from errors.</summary>
    public static class ValidateWithConvert
    {
        public static ValidationResult Validate<T>(IValidator<T> validator, T instance)
        {
            var result = new ValidationResult();
            foreach (var failure in validator.Validate(instance).Errors)
            {
                if (failure.Severity == Severity.Warning)
                    result.Warnings.Add(failure.ErrorMessage);
                else
                    result.Errors.Add(failure.ErrorMessage);
            }
            return result;
        }
    }
}
