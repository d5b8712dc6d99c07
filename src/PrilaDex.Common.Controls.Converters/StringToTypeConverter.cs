using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Data;

namespace PrilaDex.Common.Controls.Converters
{
    /// <summary>
    /// Turns text read from a file into a value of the target column type. Empty text gives null
    /// (callers store DBNull); numbers and dates are read in the given culture.
    /// </summary>
    public class StringToTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string text = value as string;
            if (value == null || (text != null && text.Length == 0))
                return null;
            if (text == null || targetType == null || targetType == typeof(string) || targetType == typeof(object))
                return value;

            Type type = Nullable.GetUnderlyingType(targetType) ?? targetType;
            culture = culture ?? CultureInfo.CurrentCulture;

            if (type == typeof(bool))
            {
                if (text == "1") return true;
                if (text == "0") return false;
                return bool.Parse(text);
            }
            if (type == typeof(Guid))
                return Guid.Parse(text);
            if (type == typeof(DateTime))
                return DateTime.Parse(text, culture);
            if (type.IsEnum)
                return Enum.Parse(type, text, true);
            if (typeof(IConvertible).IsAssignableFrom(type))
            {
                // Accept both the culture's and the invariant decimal separator.
                if (type == typeof(decimal) || type == typeof(double) || type == typeof(float))
                    text = text.Replace(culture.NumberFormat.NumberDecimalSeparator == "," ? "." : ",",
                                        culture.NumberFormat.NumberDecimalSeparator);
                return System.Convert.ChangeType(text, type, culture);
            }

            return TypeDescriptor.GetConverter(type).ConvertFromString(null, culture, text);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null ? null : System.Convert.ToString(value, culture);
        }
    }
}
