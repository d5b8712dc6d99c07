using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using PrilaDex.Common.Controls.Commands;

namespace PrilaDex.Common.Controls.Converters
{
    /// <summary>
    /// Joins the plugin's named property value (first binding) and the grid control that holds it
    /// (second binding) into one command parameter.
    /// </summary>
    public class DgcToParameterWithParentConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length < 2)
                return null;

            return new CommandParameterWithParent(Unset(values[0]), Unset(values[1]));
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        internal static object Unset(object value)
        {
            return value == DependencyProperty.UnsetValue ? null : value;
        }
    }
}
