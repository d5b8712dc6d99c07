/*
 * Property validation attribute that fails null, empty strings, empty collections and an int of
 * zero, and passes anything else. It also exposes the checked property and its view model for
 * reflection-based validation.
 */
using System;
using System.Collections;
using System.Reflection;
using PrilaDex.Common.Wpf.Validation.Attributes;
using PrilaDex.Common.Wpf.ViewModel;
using PrilaDex.Handel.ApplicationLayer.Providers;

namespace PrilaDex.Handel.ApplicationLayer.Validation.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class DocumentRequiredAttribute : PrilaDex.Common.Wpf.Validation.Attributes.ValidationAttribute, IValidationByReflectionAttribute
    {
        public override bool IsValid(object propertyValue)
        {
            // The message is resolved before any check, so it is refreshed even when the value
            // turns out valid; without a key the existing message stays.
            if (!string.IsNullOrEmpty(this.ErrorMessageFormatKey))
            {
                this.ErrorMessage = AppResourcesProvider.Language[this.ErrorMessageFormatKey];
            }

            if (propertyValue == null)
            {
                return false;
            }

            if (propertyValue is string stringValue && string.IsNullOrEmpty(stringValue))
            {
                return false;
            }

            if (propertyValue is ICollection collection && collection.Count == 0)
            {
                return false;
            }

            // Only a boxed int is tested here, so a zero decimal or long still passes.
            if (propertyValue is int value && value == default)
            {
                return false;
            }

            return true;
        }

        #region Properties
        public PropertyInfo PropertyToCheck { get; set; }

        public PrilaDex.Common.Wpf.ViewModel.ViewModelBase ViewModel { get; set; }
        #endregion
    }
}
