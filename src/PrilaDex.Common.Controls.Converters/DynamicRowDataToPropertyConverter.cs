/*
 * Gives a grid cell the value of one field of its row, optionally passed through another
 * converter. GetFieldValue is also the field lookup that GridRowToCellStyleConverter uses to match
 * its decorations.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace PrilaDex.Common.Controls.Converters
{
    /// <summary>
    /// Reads the column's field (ConverterParameter) from a grid row object and passes it through
    /// the column's own content converter.
    /// </summary>
    public class DynamicRowDataToPropertyConverter : IValueConverter
    {
        public IValueConverter InnerConverter { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The ConverterParameter is used as the field name, so the inner converter gets no
            // parameter of its own.
            object fieldValue = GetFieldValue(value, parameter as string);
            if (InnerConverter == null)
                return fieldValue;
            return InnerConverter.Convert(fieldValue, targetType, null, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        internal static object GetFieldValue(object row, string fieldName)
        {
            if (row == null || row == DependencyProperty.UnsetValue || string.IsNullOrEmpty(fieldName))
                return null;
            // Dictionary rows are read by key, and a missing key gives null rather than an
            // exception.
            if (row is IDictionary<string, object> dictionary)
                return dictionary.TryGetValue(fieldName, out var dictValue) ? dictValue : null;

            // Other rows go through TypeDescriptor, so custom descriptors such as a DataRowView's
            // columns are found as well. An unknown name or a DBNull value gives null.
            var property = TypeDescriptor.GetProperties(row)[fieldName];
            object result = property?.GetValue(row);
            return result is DBNull ? null : result;
        }
    }
}
