using System;
using System.Linq;

namespace PrilaDex.Common.Wpf.Validation.Attributes
{
    /// <summary>
    /// A company name must hold at least three letters or digits.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class CompanyNameAttribute : ValidationAttribute
    {
        public override bool IsValid(object propertyValue)
        {
            var text = propertyValue as string;
            return text != null && text.Count(char.IsLetterOrDigit) >= 3;
        }
    }
}
