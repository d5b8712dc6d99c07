using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using PrilaDex.Common.Wpf.Validation.ErrorInformation;
using PrilaDex.Common.Wpf.ViewModel;

namespace PrilaDex.Common.Wpf.Validation.Attributes
{
    /// <summary>
    /// Checks the validation attributes on an object's properties and shows the failed checks to
    /// the user in one message (owned by the object's window when it is on screen).
    /// </summary>
    public static class ValidationHelper
    {
        /// <summary>
        /// Shows the messages of the failed checks of <paramref name="target"/>; with
        /// <paramref name="errorsOnly"/> only the checks of severity Error are shown.
        /// Returns the messages shown.
        /// </summary>
        public static IList<string> ShowErrors(object target, bool errorsOnly)
        {
            var messages = GetErrors(target)
                .Where(e => !errorsOnly || e.Severity == ErrorSeverity.Error)
                .Select(e => e.ErrorMessage ?? e.ErrorMessageFormatKey)
                .Where(m => !string.IsNullOrEmpty(m))
                .Distinct()
                .ToList();
            if (messages.Count == 0)
                return messages;

            string text = string.Join(Environment.NewLine, messages);
            Window owner = target is DependencyObject element ? Window.GetWindow(element) : null;
            if (owner != null)
                MessageBox.Show(owner, text, owner.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
            else
                MessageBox.Show(text, string.Empty, MessageBoxButton.OK, MessageBoxImage.Warning);
            return messages;
        }

        /// <summary>The attributes whose check fails for the current values of <paramref name="target"/>.</summary>
        public static IEnumerable<ValidationAttribute> GetErrors(object target)
        {
            if (target == null)
                yield break;

            foreach (PropertyInfo property in target.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                var attributes = property.GetCustomAttributes(typeof(ValidationAttribute), true).Cast<ValidationAttribute>().ToList();
                if (attributes.Count == 0 || property.GetIndexParameters().Length > 0)
                    continue;

                object value = property.GetValue(target);
                foreach (var attribute in attributes)
                {
                    if (attribute is IValidationByReflectionAttribute byReflection)
                    {
                        byReflection.PropertyToCheck = property;
                        byReflection.ViewModel = target as ViewModelBase;
                    }
                    if (!attribute.IsValid(value))
                        yield return attribute;
                }
            }
        }
    }
}
