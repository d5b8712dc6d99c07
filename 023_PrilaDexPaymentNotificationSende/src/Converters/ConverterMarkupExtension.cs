/*
 * Base class that lets a value converter be used directly as a XAML markup extension. ProvideValue
 * hands out one lazily created T, and subclasses supply Convert and ConvertBack.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace PrilaDex.PaymentNotificationSender.Converters
{
    public abstract class ConverterMarkupExtension<T> : MarkupExtension, IValueConverter where T : class, new()
    {
        /// <summary>
        /// A static field in a generic class exists once per closed type, so each converter type
        /// caches its own single instance.
        /// </summary>
        private static T _converter;

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return _converter ?? (_converter = new T());
        }


        public abstract object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        public abstract object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }
}
