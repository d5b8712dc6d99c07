/*
 * Maps an object state to font style for a binding. Modified yields the string Italic, and any
 * other state yields null.
 */
using PrilaDex.Handel.BusinessLayer.Enums;
using System;
using System.Globalization;
using System.Windows.Data;

namespace PrilaDex.Handel.Core.Interfaces.Converters.Documents
{
    public class StateToFontStyleConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This compares names as text, so a string "Modified" matches as well as the enum
            // value. Value must not be null.
            if (value.ToString() == ObjectState.Modified.ToString())
            {
                return "Italic";

            }
            return null;
        }

        /// <summary>
        /// Two-way bindings cannot use this converter, because the reverse direction throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
