/*
 * Builds a WPF Thickness for a multi-binding. A converter parameter that parses as dot-separated
 * numbers wins over the bound values. Otherwise the bound values are used, and both paths share
 * the Thickness helper that maps the numbers onto margin sides.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Symfonia.MF.Reports.Common;

namespace PrilaDex.Reports.Services.Converters
{
    public class MarginMultiValueConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var doubleValues = new List<double>();
            // A parameter such as "5.10" splits to [5, 10]. If any part is rejected by
            // double.Parse, the empty catch swallows the exception and control falls through to
            // the bound values.
            if (parameter is string parameters)
            {
                try
                {
                    foreach (var splitParameter in parameters.Split('.'))
                    {
                        doubleValues.Add(double.Parse(splitParameter));
                    }
                    if (Thickness(doubleValues, out var convert))
                        return convert;
                }
                catch (Exception) { }
            }
            // Reset so that numbers parsed from a parameter that later failed don't mix with the
            // bound values.
            doubleValues = new List<double>();
            foreach (var value in values)
            {
                // The cast unboxes, so each bound value must be a boxed double; anything else
                // throws here, outside the try.
                doubleValues.Add((double)value);
            }

            if (Thickness(doubleValues, out var result))
                return result;
            return new Thickness(0);
        }

        /// <summary>
        /// Returns false only for an empty list. One value sets every side, and four map to left,
        /// top, right, bottom. Any other count uses the first two, e.g. [5, 10] gives Left=Right
        /// from GetWidth(5) and Top=Bottom from GetHeight(10).
        /// </summary>
        private static bool Thickness(List<double> doubleValues, out object convert)
        {
            if (doubleValues.Count > 0)
            {
                var leftMargin = GlobalFunctions.GetWidth(doubleValues[0]);
                if (doubleValues.Count > 1)
                {
                    var topMargin = GlobalFunctions.GetHeight(doubleValues[1]);
                    if (doubleValues.Count > 3 && doubleValues.Count < 5)
                    {
                        var rightMargin = GlobalFunctions.GetWidth(doubleValues[2]);
                        var bottomMargin = GlobalFunctions.GetWidth(doubleValues[3]);

                        convert = new Thickness(leftMargin, topMargin, rightMargin, bottomMargin);
                        return true;
                    }
                    else
                    {
                        convert = new Thickness
                        {
                            Bottom = topMargin,
                            Left = leftMargin,
                            Right = leftMargin,
                            Top = topMargin
                        };
                        return true;
                    }
                }
                else
                {
                    convert = new Thickness(leftMargin);
                    return true;
                }
            }
            convert = new Thickness(0);
            return false;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // One-way only; a two-way binding through this converter throws.
            throw new NotSupportedException();
        }
    }
}
