/*
 * Converts between a tag's short Id and the matching Tag from TagService's shared list, in both
 * directions for WPF bindings. Input that is not a short, or has no match, gives null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace PrilaDex.Handel.Core.Interfaces.Converters.Products
{
    public class ProductsTagConverter : IValueConverter
    {
        private List<Tag> tags = TagService.GetTags();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return null;
            // The type check is exact: a boxed short 66 returns tag B, while a boxed int 66
            // returns null.
            if (value.GetType() != typeof(short)) return null;
            short id = (short)value;

            return tags.Where(t => t.Id == id).FirstOrDefault();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Tag tag = value as Tag;
            if (tag != null)
                return tag.Id;
            return (int)0;
        }
    }
}
