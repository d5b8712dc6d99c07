using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Data;
using PrilaDex.Common.Tools;

namespace PrilaDex.Company.ViewLayer.Converters
{
    /// <summary>
    /// Converter enum to string on basis on DescriptionAttribute
    /// </summary> 
    [ValueConversion(typeof(Enum), typeof(String))]
    public class EnumDescriptionConverter : IValueConverter
    {
        public EnumDescriptionConverter() { }

        /// <summary>
        /// Convert enum item to string based on enum description
        /// </summary>
        /// <param name="value">Enum item</param>
        /// <param name="targetType"></param>
        /// <param name="parameter">Type of enum</param>
        /// <param name="culture"></param>
        /// <returns>Return enum item description if the parameter is an enum type, string.Empty otherwise.</returns>
        public object Convert(object value, Type targetType,
          object parameter, CultureInfo culture)
        {

            // The binding must pass the enum Type as the parameter; a missing or non-Type
            // parameter throws here instead of returning an empty string.
            Type enumType = parameter as Type;

            //Checks whether the specified Type is an enumeration
            if (enumType.IsEnum)
            {
                // parse the value as an item of the enum type and return its description
                return ((Enum)Enum.Parse(enumType, value.ToString())).GetDescription();

            }
            // Reached only when the parameter is a Type that is not an enum.
            return string.Empty;
        }

        /// <summary>
        /// One-way only: editing back always yields null.
        /// </summary>
        public object ConvertBack(object value, Type targetType,
          object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
