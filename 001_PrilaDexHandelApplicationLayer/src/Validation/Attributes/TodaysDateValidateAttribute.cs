/*
 * Validation attribute that accepts a DateTime only when its calendar day matches the local today,
 * ignoring the time of day; values of other types pass.
 */
using PrilaDex.Common.Wpf.Validation.Attributes;
using PrilaDex.Handel.ApplicationLayer.Providers;
using System;

namespace PrilaDex.Handel.ApplicationLayer.Validation.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class TodaysDateValidateAttribute : Common.Wpf.Validation.Attributes.ValidationAttribute
    {
        public override bool IsValid(object propertyValue)
        {
            if (propertyValue is DateTime date)
            {
                if (date.Date== DateTime.Today.Date)
                {
                    return true;
                }
                string resource = AppResourcesProvider.Language[this.ErrorMessageFormatKey];
                // A missing or empty resource keeps the previous ErrorMessage; otherwise the
                // rejected date, in short form, fills the format placeholder.
                if (!string.IsNullOrEmpty(resource))
                {
                    this.ErrorMessage = string.Format(resource, date.ToShortDateString());
                }

                return false;
            }
            return true;
        }
    }
}
