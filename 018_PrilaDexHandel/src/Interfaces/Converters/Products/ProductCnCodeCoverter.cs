/*
 * Inserts hyphens into a CN code for display, based only on its length; conversion back is
 * unsupported.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace PrilaDex.Handel.Interfaces.Converters.Products
{
    public class ProductCnCodeCoverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string tmp = "";
            string val = value == null ? "" : value.ToString();
            // Each insert shifts later positions by one, so "1234567890" becomes "1234-56-78-90",
            // "12345678" becomes "1234-56-78", "12345" becomes "1234-5", and four characters or
            // fewer pass unchanged.
            if (val.Length > 8)
                tmp = val.Insert(4, "-").Insert(7, "-").Insert(10, "-");
            else if (val.Length > 6)
                tmp = val.Insert(4, "-").Insert(7, "-");
            else if (val.Length > 4)
                tmp = val.Insert(4, "-");
            else tmp = val;

            return tmp;

        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
