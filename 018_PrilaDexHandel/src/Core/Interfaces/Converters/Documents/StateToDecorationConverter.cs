/*
 * Maps an object state to text decoration for a binding. Deleted yields the string Strikethrough,
 * and every other state yields null.
 */
using PrilaDex.Handel.BusinessLayer.Enums;
using System;
using System.Globalization;
using System.Windows.Data;

namespace PrilaDex.Handel.Core.Interfaces.Converters.Documents
{
    /// <summary> konwertoewr decorators dla stanu obiektu </summary>
    public class StateToDecorationConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The comparison is by text, so value may be an ObjectState or its name as a string.
            // Value must be non-null, because ToString is called on it. For example,
            // ObjectState.Deleted becomes "Deleted" and matches.
            if (value.ToString() == ObjectState.Deleted.ToString())
            {
                return "Strikethrough";

            }
            return null;
        }

        /// <summary>
        /// Only one-way use is supported, because converting back throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
