/*
 * Replaces the special stock values -1, -2 and -3 with Polish labels; any other number is returned
 * as is.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace PrilaDex.Handel.Interfaces.Converters.Products
{
    public class ProductsStateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string result = "";
            // The unboxing cast requires the bound value to be a boxed double.
            double tmp = (double)value;
            // Exact comparison works because the sentinels are whole numbers; -1 gives "usługa"
            // and -3 gives "komplet".
            if (tmp == -1)

                result = "usługa";
            else
                if (tmp == -2)
                result = "zestaw";
            else
                        if (tmp == -3)
                result = "komplet";
            else
                return value;

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
