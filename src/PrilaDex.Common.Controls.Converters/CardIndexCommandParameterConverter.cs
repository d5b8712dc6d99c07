using System;
using System.Globalization;
using System.Windows.Data;
using PrilaDex.Common.Controls.Commands;

namespace PrilaDex.Common.Controls.Converters
{
    /// <summary>
    /// Builds a command-button parameter from the bindable set (first binding) and its
    /// CurrentItemId (second binding): the id is the parameter, the set its parent.
    /// </summary>
    public class CardIndexCommandParameterConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length < 2)
                return null;

            return new CommandParameterWithParent(DgcToParameterWithParentConverter.Unset(values[1]),
                                                  DgcToParameterWithParentConverter.Unset(values[0]));
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
