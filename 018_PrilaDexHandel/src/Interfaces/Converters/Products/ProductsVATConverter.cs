/*
 * Renders a whole-number VAT rate with a percent sign; null stays null and zero shows as empty
 * text.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace PrilaDex.Handel.Interfaces.Converters.Products
{
    public class ProductsVATConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;
            else
            {

                string result = "";
                if (value != null)
                {
                    // The unboxing cast needs a boxed int; 23 becomes "23%" and 0 leaves the
                    // result empty.
                    int tmp = (int)value;

                    if (tmp != 0)
                        result = tmp + "%";
                }
                return result;
            }

        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
