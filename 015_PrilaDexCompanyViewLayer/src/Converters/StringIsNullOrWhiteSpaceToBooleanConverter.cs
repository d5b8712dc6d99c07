using System;
using System.Dynamic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace PrilaDex.Company.ViewLayer.Converters
{
    /// <summary>
    /// Konwertuje referencję na string określający czy jest wartość czy jest pusta
    /// <para>Dziedziczy również po klasie DependencyObject</para>
    /// </summary>
    public class StringIsNullOrWhiteSpaceToBooleanConverter : DependencyObject, IValueConverter
    {
        #region DependencyProperty
        public static readonly DependencyProperty InvertedProperty = DependencyProperty.Register("Inverted", typeof(Boolean), typeof(StringIsNullOrWhiteSpaceToBooleanConverter), new PropertyMetadata(false));

        /// <summary>
        /// Ustawienie converte na odwrócone działanie
        /// </summary>
        public bool Inverted
        {
            get { return (bool)GetValue(InvertedProperty); }
            set { SetValue(InvertedProperty, value); }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Konwertuje referencję na string określający czy jest wartość czy jest pusta
        /// </summary>
        /// <param name="value">Referencja na string</param>
        /// <param name="targetType">Typ destynacji</param>
        /// <param name="parameter">Handlowany parametr</param>
        /// <param name="culture">Informacja kulturowa</param>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Non-string values, including null, are treated as null, so they count as blank.
            var str = value is string ? (string)value : null;

            // By default returns true for blank text. With Inverted set, it returns true when
            // there is text.
            return Inverted ? !string.IsNullOrWhiteSpace(str) : string.IsNullOrWhiteSpace(str);
        }

        /// <summary>
        /// One-way only; two-way bindings will throw.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
