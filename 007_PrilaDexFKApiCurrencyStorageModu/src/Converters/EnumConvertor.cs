/*
 * A WPF value converter that yields true when the bound value equals the converter parameter, and
 * turns a true value back into that parameter.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace PrilaDex.FK.Api.CurrencyStorageModule.Converters
{
    [ValueConversion(typeof(bool), typeof(bool))]
    public class EnumConvertor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value throws here, because Equals is called on it.
            return value.Equals(parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A false value returns Binding.DoNothing, so unchecking one option leaves the bound
            // source unchanged.
            if (value.Equals(true))
                return parameter;
            return Binding.DoNothing;
        }
    }
}
