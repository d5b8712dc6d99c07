/*
 * Builds a TextBlock style for each grid cell by testing every decoration against the cell's row.
 * Row decorations and then column decorations are merged into one list, and each one that matches
 * adds its setters. The style is sealed before it is returned, and a new one is built on every
 * conversion. Field values are read with DynamicRowDataToPropertyConverter.GetFieldValue.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using PrilaDex.App.Interfaces.DynamicDataAccess;

namespace PrilaDex.Common.Controls.Converters
{
    /// <summary>
    /// Builds the style of a grid text cell from the grid's row decorations and the column's own
    /// decorations: every decoration whose field matches the row (values[0] the row, values[1] the
    /// cell's row data) sets its colours and font; column decorations come last and win.
    /// Returns null (the default look) when nothing matches.
    /// </summary>
    public class GridRowToCellStyleConverter : IMultiValueConverter
    {
        private readonly IEnumerable<GridDecorationDTO> rowDecorations;
        private readonly IEnumerable<GridDecorationDTO> columnDecorations;

        public GridRowToCellStyleConverter(Type fieldType, IEnumerable<GridDecorationDTO> rowDecorations, IEnumerable<GridDecorationDTO> columnDecorations)
        {
            FieldType = fieldType;
            this.rowDecorations = rowDecorations;
            this.columnDecorations = columnDecorations;
        }

        public Type FieldType { get; }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The first binding that has a value is taken as the row. When values[0] is null or
            // unset, the cell's row data in values[1] is used instead.
            object row = values?.FirstOrDefault(v => v != null && v != DependencyProperty.UnsetValue);
            if (row == null)
                return null;

            var matching = (rowDecorations ?? Enumerable.Empty<GridDecorationDTO>())
                .Concat(columnDecorations ?? Enumerable.Empty<GridDecorationDTO>())
                .Where(d => d != null && Matches(d, row))
                .ToList();
            if (matching.Count == 0)
                return null;

            // The setters of all matching decorations go into this one style, in list order.
            var style = new Style(typeof(TextBlock));
            foreach (var decoration in matching)
            {
                AddBrush(style, TextBlock.ForegroundProperty, decoration.Foreground);
                AddBrush(style, TextBlock.BackgroundProperty, decoration.Background);
                if (decoration.Bold)
                    style.Setters.Add(new Setter(TextBlock.FontWeightProperty, FontWeights.Bold));
                if (decoration.Italic)
                    style.Setters.Add(new Setter(TextBlock.FontStyleProperty, FontStyles.Italic));
            }
            // Sealing makes the style read-only before it is handed to the cell.
            style.Seal();
            return style;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// A decoration without a field name never matches. Null matches only null. Otherwise both
        /// sides are compared as invariant-culture text, ignoring case, so an int field 5 matches a
        /// Value of "5", and "ACTIVE" matches "active".
        /// </summary>
        private static bool Matches(GridDecorationDTO decoration, object row)
        {
            if (string.IsNullOrEmpty(decoration.FieldName))
                return false;
            object fieldValue = DynamicRowDataToPropertyConverter.GetFieldValue(row, decoration.FieldName);
            if (fieldValue == null || decoration.Value == null)
                return fieldValue == null && decoration.Value == null;
            return string.Equals(System.Convert.ToString(fieldValue, CultureInfo.InvariantCulture),
                System.Convert.ToString(decoration.Value, CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// A blank colour adds nothing. The text is parsed by BrushConverter, so both names such as
        /// Red and hex forms such as #FF0000 are read.
        /// </summary>
        private static void AddBrush(Style style, DependencyProperty property, string colour)
        {
            if (string.IsNullOrWhiteSpace(colour))
                return;
            var brush = new BrushConverter().ConvertFromInvariantString(colour) as Brush;
            if (brush != null)
                style.Setters.Add(new Setter(property, brush));
        }
    }
}
