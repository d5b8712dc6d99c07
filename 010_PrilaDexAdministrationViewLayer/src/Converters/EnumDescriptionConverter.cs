/*
 * Converts an enum value into its description, taking the enum Type from the ConverterParameter;
 * ConvertBack returns null, so bindings are one-way.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace PrilaDex.Administration.ViewLayer.Converters
{
    public class EnumDescriptionConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var myEnum = parameter as Type;
            if (myEnum.IsEnum)
            {
                // Parses value.ToString() as a member of the parameter type, then reads that
                // member's description.
                var xx = Common.Tools.ExtensionMethods.GetDescription((Enum)Enum.Parse(myEnum, value.ToString()));
                return xx;
            }
            // A Type parameter that is not an enum yields an empty string.
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }


    }
}
