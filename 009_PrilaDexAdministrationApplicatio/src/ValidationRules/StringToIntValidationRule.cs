/*
 * WPF validation rule that accepts a value only if it is a string that parses as an int. Null and
 * non-string values are read as empty and fail, returning ErrorMessage or a default Polish text.
 */
using System.Globalization;
using System.Windows.Controls;

namespace PrilaDex.Administration.ApplicationLayer.ValidationRules
{
    public class StringToIntValidationRule : ValidationRule
    {
        public string ErrorMessage { get; set; }
        
        
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (int.TryParse(value as string ?? string.Empty, out _))
            {
                return ValidationResult.ValidResult;
            }
            
            return new ValidationResult(false, ErrorMessage ?? "Nieprawidłowa liczba.");
        }
    }
}
