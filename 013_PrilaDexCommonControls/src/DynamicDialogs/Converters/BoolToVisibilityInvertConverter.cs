using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace PrilaDex.Common.Controls.DynamicDialogs.Converters
{
	/// <summary>
	/// Inverts a bool into a Visibility for bindings.
	/// </summary>
	public class BoolToVisibilityInvertConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// True gives Collapsed and false gives Visible; a null or non-bool value fails the
			// cast.
			var visibility = (bool)value ? Visibility.Collapsed : Visibility.Visible;
			return visibility;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Only Collapsed maps back to true, so both Visible and Hidden give false.
			return (Visibility)value == Visibility.Collapsed;
		}
	}
}
