/*
 * Validation attribute that passes a decimal only when it is above zero; for example, 0.01 passes
 * while 0 or -5 fails. Values of any other type, null included, pass unchecked.
 */
using PrilaDex.Common.Wpf.Validation.Attributes;
using PrilaDex.Handel.ApplicationLayer.Providers;
using System;

namespace PrilaDex.Handel.ApplicationLayer.Validation.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class GreaterThanZeroAttribute : PrilaDex.Common.Wpf.Validation.Attributes.ValidationAttribute
    {
        public override bool IsValid(object propertyValue)
        {
            if (propertyValue is decimal value)
            {
                if(value > 0)
                {
                    return true;
                }
                // The localized message is looked up only on failure.
                ErrorMessage = AppResourcesProvider.Language[this.ErrorMessageFormatKey];
                return false;
            }
            return true;
        }
    }
}
