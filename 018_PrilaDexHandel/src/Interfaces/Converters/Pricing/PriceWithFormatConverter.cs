/*
 * Formats a bound value as a Polish price with two decimals and a plain space as thousands
 * separator, for one-way WPF binding; ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace PrilaDex.Handel.Interfaces.Converters.Pricing
{
    public class PriceWithFormatConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A fresh copy is made on each call, so setting the separator affects only this
            // conversion.
            NumberFormatInfo nfi = (NumberFormatInfo)new CultureInfo("pl-PL").NumberFormat.Clone();

            nfi.NumberGroupSeparator = " ";

            double valueTmp;
            // ToString output is parsed with the current culture; a double 1234.5 prints as "1
            // 234,50".
            if (value != null && double.TryParse(value.ToString(), out valueTmp))
            {
                return string.Format(nfi, "{0:#,##0.00}", valueTmp);
            }

            // Null and unparsable values land here; null yields an empty string.
            return string.Format(nfi, "{0:#,##0.00}", value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
