/*
 * Picks the cell template for a grid's Status column from the cell's value. The exact strings
 * Correct, Warning, Broken and HigherVersion map to their matching template properties, and any
 * other value maps to statusUnrecognized. Items that are not grid cell data, or containers that
 * are not framework elements, fall back to the base selector.
 */
using DevExpress.Xpf.Grid;
using System;
using System.Windows;
using System.Windows.Controls;

namespace PrilaDex.Company.ViewLayer.TemplateSelectors
{
    public class CompanyStatus : DataTemplateSelector
    {
        public DataTemplate statusCorrect { get; set; }
        public DataTemplate statusWarning { get; set; }
        public DataTemplate statusBroken { get; set; }
        public DataTemplate statusUnrecognized { get; set; }
        public DataTemplate statusHigherVersion { get; set; }

        public override DataTemplate SelectTemplate(Object item, DependencyObject container)
        {
            GridCellData cell = item as GridCellData;
            FrameworkElement element = container as FrameworkElement;
            if (cell != null && element != null)
            {
                // Cells of every other column get the base selector's result, so these templates
                // affect only Status.
                if (cell.Column.FieldName != "Status")
                    return base.SelectTemplate(item, container);

                // A null value becomes an empty string and selects statusUnrecognized; the
                // comparisons are case-sensitive, so "correct" would also be unrecognized.
                var valueStatus = Convert.ToString(cell.Value);
                if (valueStatus == "Correct")
                    return statusCorrect;
                else if (valueStatus == "Warning")
                    return statusWarning;
                else if (valueStatus == "Broken")
                    return statusBroken;
                else if (valueStatus == "HigherVersion")
                    return statusHigherVersion;
                else
                    return statusUnrecognized;
            }

            return base.SelectTemplate(item, container);
        }
    }
}
