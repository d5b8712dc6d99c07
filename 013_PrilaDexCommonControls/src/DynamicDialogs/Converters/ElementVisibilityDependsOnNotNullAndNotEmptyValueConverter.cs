using System;
using System.Collections;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace PrilaDex.Common.Controls.DynamicDialogs.Converters
{
	/// <summary>
	/// Converts a bound value into Visibility: a non-empty sequence or any other non-null value is
	/// Visible, while null or an empty sequence uses the fallback taken from the converter
	/// parameter.
	/// </summary>
	public class ElementVisibilityDependsOnNotNullAndNotEmptyValueConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The binding target must be a Visibility property; any other target throws.
			if (targetType != typeof(Visibility))
			{
				throw new ArgumentException("Oczekiwano bindowania do właściwości Visibility", nameof(targetType));
			}

			if (value == null)
			{
				return GetValueWhenNullOrEmpty(parameter);
			}

			IEnumerable enumerable = value as IEnumerable;
			if (enumerable != null)
			{
				// Only the first element is requested, so a sequence is never fully enumerated;
				// strings are sequences too, so an empty string also takes the fallback.
				return enumerable.GetEnumerator().MoveNext() ? Visibility.Visible : GetValueWhenNullOrEmpty(parameter);
			}

			return Visibility.Visible;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException("Nie można skonwertować wartości z widoku do " + targetType);
		}

		/// <summary>
		/// Returns Collapsed for no parameter, the parameter itself when it is a Visibility, or the
		/// member for a defined integer value such as 1 for Hidden; anything else throws.
		/// </summary>
		private static Visibility GetValueWhenNullOrEmpty(object parameter)
		{
			if (parameter == null)
			{
				return Visibility.Collapsed;
			}

			if (parameter is Visibility visibility)
			{
				return visibility;
			}

			if (Enum.IsDefined(typeof(Visibility), parameter))
			{
				return (Visibility)Enum.ToObject(typeof(Visibility), parameter);
			}

			throw new ArgumentException($"Nie udało się skonwertować {parameter} na prawdiłową wartość typu {typeof(Visibility)}", nameof(parameter));
		}
	}
}
