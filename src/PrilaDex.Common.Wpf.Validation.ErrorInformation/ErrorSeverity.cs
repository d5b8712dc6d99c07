/*
 * Severity levels carried by validation attributes and ValidationErrorInfo; attributes default to
 * Error.
 */
namespace PrilaDex.Common.Wpf.Validation.ErrorInformation
{
    public enum ErrorSeverity
    {
        Error,
        Information,
        MandatoryButMakesNoSense,
        Warning,
        WithoutSenseButMandatoryServicePurpose,
    }
}
