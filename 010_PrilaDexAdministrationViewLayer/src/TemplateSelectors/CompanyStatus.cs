/*
 * Picks a DevExpress grid cell template from the text of the Status column's value. Correct,
 * Warning, Broken and HigherVersion map to their own templates, and any other text maps to
 * statusUnrecognized. Cells of other columns, and cases without a cell or a FrameworkElement
 * container, fall back to the base selector.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;

namespace PrilaDex.Administration.ViewLayer.TemplateSelectors
{
    public class CompanyStatus : DataTemplateSelector
    {
        public DataTemplate statusCorrect { get; set; }
        public DataTemplate statusWarning { get; set; }
        public DataTemplate statusBroken { get; set; }
        public DataTemplate statusUnrecognized { get; set; }
        public DataTemplate statusHigherVersion { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // This is a direct cast, so an item of another type throws, while a null item passes
            // through to the base selector.
            GridCellData cell = (GridCellData)item;
            FrameworkElement element = container as FrameworkElement;

			if (cell != null && element != null)
			{
				if (cell.Column.FieldName != "Status") { return base.SelectTemplate(item, container); }

				// Convert.ToString turns a null value into an empty string, which ends at
				// statusUnrecognized. The comparisons below are exact and case-sensitive.
				string res = Convert.ToString(cell.Value);

				if (res == "Correct") { return this.statusCorrect; }
				else if (res == "Warning") { return this.statusWarning; }
				else if (res == "Broken") { return this.statusBroken; }
				else if (res == "HigherVersion") { return this.statusHigherVersion; }
				else { return this.statusUnrecognized; }
			}

            return base.SelectTemplate(item, container);
        }
    }
}
