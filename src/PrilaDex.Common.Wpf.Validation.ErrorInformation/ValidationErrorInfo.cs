namespace PrilaDex.Common.Wpf.Validation.ErrorInformation
{
    /// <summary>
    /// A validation error of a view model property: its message and how serious it is.
    /// </summary>
    public class ValidationErrorInfo
    {
        public string PropertyName { get; set; }

        public string Message { get; set; }

        public ErrorSeverity Severity { get; set; }
    }
}
