/*
 * Lets XAML bind dialog element definitions directly: it returns the UI element of a single
 * definition, or an array of elements for a sequence. It also acts as a markup extension that
 * supplies itself, so it can be used inline without a resource entry.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

using PrilaDex.Common.Interfaces.DynamicDialogs.Definitions;

namespace PrilaDex.Common.Controls.DynamicDialogs.Converters
{
	internal class DialogElementDefinitionToUIElementConverter : MarkupExtension, IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null)
			{
				return null;
			}

			// A single definition is checked first, so a value that is both a definition and a
			// sequence of definitions yields only its own element.
			if (value is IDialogElementDefinition definition)
			{
				return Build(definition);
			}

			if (value is IEnumerable<IDialogElementDefinition> definitions)
			{
				return Build(definitions);
			}

			// Any other value type is rejected instead of being passed through.
			throw new ArgumentException($"To convert {value.GetType()} type into {typeof(UIElement)} type it has to implement {typeof(IDialogElementDefinition)} or it has to be list of {typeof(IDialogElementDefinition)}", nameof(value));
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			return this;
		}

		private static UIElement Build(IDialogElementDefinition definition)
		{
			// Called for each item of a sequence as well, so a null item in a list fails the whole
			// conversion.
			if (definition == null)
			{
				throw new ArgumentNullException(nameof(definition));
			}

			return definition.Element;
		}

		private static UIElement[] Build(IEnumerable<IDialogElementDefinition> definitions)
		{
			return definitions.Select(Build).ToArray();
		}
	}
}
