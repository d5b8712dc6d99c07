/*
 * Shows a stock quantity in Polish format with up to four decimals, dropping trailing zeros and a
 * dangling decimal comma; null stays null.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace PrilaDex.Handel.Interfaces.Converters.Products
{
    public class ProductsStates : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string result = null;
            if (value != null)
            {
                NumberFormatInfo nfi = (NumberFormatInfo)new CultureInfo("pl-PL").NumberFormat.Clone();

                nfi.NumberGroupSeparator = " ";

                // Always yields four decimals first, so 2.5 becomes "2,5000" and 1234 becomes "1
                // 234,0000".
                string v = string.Format(nfi, "{0:#,##0.0000}", value);

                // A result with no zero at all, such as "1,2345", is returned unchanged.
                if (v.Contains("0"))
                {
                    // Only trailing zeros go: "2,5000" becomes "2,5", and "3,0000" becomes "3,"
                    // and then "3".
                    result = v.TrimEnd('0');
                    if (result.Contains(","))
                        result = result.TrimEnd(',');
                }
                else
                {
                    result = v;
                }
            }
            return result;

        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
