/*
 * Maps an object state to font weight for a binding. New yields the string Bold, and every other
 * state yields null.
 */
using PrilaDex.Handel.BusinessLayer.Enums;
using System;
using System.Globalization;
using System.Windows.Data;

namespace PrilaDex.Handel.Core.Interfaces.Converters.Documents
{
    public class StateToFontWeightConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Matching is by the enum's name: "New" equals ObjectState.New.ToString(). Value must
            // not be null.
            if (value.ToString() == ObjectState.New.ToString())
            {
                return "Bold";

            }
            return null;
        }

        /// <summary>
        /// Converting back throws, so the converter fits one-way bindings only.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
