using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace PrilaDex.FK.Api.CurrencyStorageModule.View
{
    /// <summary>Shows an enum value (batch type, balance side) by its description, as a markup extension in the grid columns.</summary>
    public class EnumDescriptionConverter : MarkupExtension, IValueConverter
    {
        public override object ProvideValue(IServiceProvider serviceProvider) => this;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is Enum e ? PrilaDex.Common.Tools.ExtensionMethods.GetDescription(e) : value;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => Binding.DoNothing;
    }
}
