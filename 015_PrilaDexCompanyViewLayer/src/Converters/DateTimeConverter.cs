/*
 * Formats a DateTime as yyyy-MM-dd for display and shows "-" for null, for non-dates, and for the
 * DateTime.MinValue, DateTime.MaxValue and SqlDateTime.MinValue days.
 */
using PrilaDex.Common.Tools;
using System;
using System.Data.SqlTypes;
using System.Globalization;
using System.Windows.Data;

namespace PrilaDex.Company.ViewLayer.Converters
{
    public class DateTimeConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {

            if (value != null && value is DateTime)
            {
                // Each sentinel is matched by its short date string, so the time of day is ignored
                // in the comparison.
                if (!((DateTime)value).ToShortDateString().Equals(DateTime.MinValue.ToShortDateString()) && !((DateTime)value).ToShortDateString().Equals(DateTime.MaxValue.ToShortDateString())
                    && !((DateTime)value).ToShortDateString().Equals(SqlDateTime.MinValue.Value.ToShortDateString()))
                {
                    return ((DateTime)value).ToString("yyyy-MM-dd");
                }
            }
            return "-";
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {

            // DateTime.Parse uses the current culture here, not the culture argument.
            return DateTime.Parse(value.ToString());
        }
    }
}
