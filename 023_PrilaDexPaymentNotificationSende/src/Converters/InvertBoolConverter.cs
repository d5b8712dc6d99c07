/*
 * Negates a boolean for WPF bindings and can be written inline in XAML through its
 * markup-extension base.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace PrilaDex.PaymentNotificationSender.Converters
{
    [ValueConversion(typeof(bool), typeof(bool))]
    public class InvertBoolConverter : ConverterMarkupExtension<InvertBoolConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or non-bool input yields true. For example, true gives false, false gives true,
            // and the string "x" gives true.
            return (value == null || !(value is bool)) ? true : !((bool)value);
        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Negation is its own inverse, so converting back reuses Convert.
            return Convert(value, targetType, parameter, culture);
        }
    }
}
