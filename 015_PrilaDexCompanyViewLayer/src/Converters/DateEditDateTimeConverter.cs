/*
 * Bridges DateTime values and a date editor. A date falling on the SqlDateTime.MinValue day is
 * shown as empty, and an empty string coming back becomes null.
 */
using PrilaDex.Common.Tools;
using System;
using System.Data.SqlTypes;
using System.Globalization;
using System.Text;
using System.Windows.Data;

namespace PrilaDex.Company.ViewLayer.Converters
{
    public class DateEditDateTimeConverter : IValueConverter
    {
        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && value is DateTime)
            {
                // Dates are compared as current-culture short date strings, so any time of day on
                // that day still maps to null.
                if (((DateTime)value).ToShortDateString().Equals(SqlDateTime.MinValue.Value.ToShortDateString()))
                {
                    return null;
                }
            }
            return value;
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Non-empty strings and values that are not strings pass through unchanged.
            if (value is string)
            {
                if (!string.IsNullOrEmpty(value as string))
                {
                    return value;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return value;
            }
        }
    }
}
