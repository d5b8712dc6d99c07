/*
 * Converts between a tag's Text and its Tag from TagService's shared list for WPF bindings,
 * ignoring case. ConvertBack gives the Text, or int 0 for anything that is not a Tag.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace PrilaDex.Handel.Core.Interfaces.Converters.Products
{
    public class StringToProductsTagConverter : IValueConverter
    {
        private List<Tag> tags = TagService.GetTags();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return null;
            if (value.GetType() != typeof(string)) return null;
            string text = value.ToString();

            // Both sides are lowered with the current culture, so "b" and "B" both find tag B.
            return tags.Where(t => t.Text.ToLower() == text.ToLower()).FirstOrDefault();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Tag tag = value as Tag;
            if (tag != null)
                return tag.Text;
            return (int)0;
        }
    }
}
