/*
 * For WPF bindings, colours by deliveries: a ProductionInventoryDelivery list whose QTYToGet
 * values sum above zero yields a light-green brush, otherwise the string "White"; converting back
 * throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Windows.Media;
using PrilaDex.Manufacturing.Core.Business;

namespace PrilaDex.Manufacturing.WPF.Converters
{
    public class InventoryDeliveriesToColourConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value or any other type fails this cast and gets the default, as does a zero
            // or negative total.
            var prod = value as List<ProductionInventoryDelivery>;
            if (prod != null)
            {
                var total = prod.Sum(c => c.QTYToGet);

                if (total > 0)
                {
                    return Brushes.LightGreen;
                }
            }

            return "White";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
