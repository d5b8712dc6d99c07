using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using PrilaDex.Manufacturing.Core;

namespace PrilaDex.Manufacturing.UI.Application
{
    /// <summary>
    /// Helpers the manufacturing windows share: the UI session, grid and column set-up, colours of
    /// list fields, read-only panels and the small input dialogs (a text, a quantity).
    /// </summary>
    public static class CommonFunctions
    {
        /// <summary>The session as the front end sees it (the core session when it is a UISessionData).</summary>
        public static UISessionData UISession => Globals.GetSessionConfig() as UISessionData;

        /// <summary>Sets the main grid view's options: group panel, auto filter row, editing, footer, column auto width.</summary>
        public static void ConfigureGrid(GridControl grid, bool showGroupPanel = false, bool showAutoFilterRow = false, bool editable = false, bool showFooter = false, bool columnAutoWidth = true)
        {
            if (!(grid?.MainView is GridView view)) return;
            view.OptionsView.ShowGroupPanel = showGroupPanel;
            view.OptionsView.ShowAutoFilterRow = showAutoFilterRow;
            view.OptionsBehavior.Editable = editable;
            view.OptionsView.ShowFooter = showFooter;
            view.OptionsView.ColumnAutoWidth = columnAutoWidth;
        }

        /// <summary>Caption, grouping, editing and visibility of the column of that field; null when the view has none.</summary>
        public static GridColumn SetColumnValues(GridColumnCollection columns, string fieldName, string caption, bool allowGroup, bool allowEdit, bool visible)
        {
            var column = columns?.ColumnByFieldName(fieldName);
            if (column == null) return null;
            column.Caption = caption;
            column.OptionsColumn.AllowGroup = allowGroup ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;
            column.OptionsColumn.AllowEdit = allowEdit;
            column.Visible = visible;
            return column;
        }

        /// <summary>As above, the column shown at that position.</summary>
        public static GridColumn SetColumnValues(GridColumnCollection columns, string fieldName, string caption, bool allowGroup, bool allowEdit, int visibleIndex, bool visible)
        {
            var column = SetColumnValues(columns, fieldName, caption, allowGroup, allowEdit, visible);
            if (column != null && visible) column.VisibleIndex = visibleIndex;
            return column;
        }

        /// <summary>
        /// The colour a list field stores as text: an ARGB number, "#RRGGBB" or a colour name; an empty or
        /// unknown text gives the window's default (background or text colour).
        /// </summary>
        public static Color GetColor(string value, bool background)
        {
            var fallback = background ? SystemColors.Window : SystemColors.WindowText;
            if (string.IsNullOrWhiteSpace(value)) return fallback;
            if (int.TryParse(value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int argb))
                return Color.FromArgb(argb);
            try
            {
                var color = ColorTranslator.FromHtml(value.Trim());
                return color.IsEmpty ? fallback : color;
            }
            catch (Exception)
            {
                return fallback;
            }
        }

        /// <summary>Makes every editor on the panel (and its children) read-only, or editable again.</summary>
        public static void SetControlReadOnlyState(Control panel, bool readOnly)
        {
            if (panel == null) return;
            foreach (Control control in panel.Controls)
            {
                if (control is BaseEdit edit) edit.Properties.ReadOnly = readOnly;
                else if (control is GridControl grid && grid.MainView is GridView view) view.OptionsBehavior.Editable = !readOnly;
                SetControlReadOnlyState(control, readOnly);
            }
        }

        /// <summary>Asks for a text; the value is changed only on OK.</summary>
        public static DialogResult InputBox(string title, string prompt, ref string value, string mask)
        {
            var result = Ask(title, prompt, value, null, out string text);
            if (result == DialogResult.OK) value = text;
            return result;
        }

        /// <summary>Asks for a number shown in the given format; the value is changed only on OK with a number.</summary>
        public static DialogResult InputBox(string title, string prompt, ref decimal value, string format)
        {
            var result = Ask(title, prompt, Format(value, format), null, out string text);
            if (result != DialogResult.OK) return result;
            if (!TryParse(text, out decimal number)) return DialogResult.Cancel;
            value = number;
            return result;
        }

        /// <summary>Asks for a value: a number when the text is one (then the value is a decimal), else the text.</summary>
        public static DialogResult InputBox(string title, string prompt, ref object value, string format)
        {
            var shown = value is decimal d ? Format(d, format) : Convert.ToString(value, CultureInfo.CurrentCulture);
            var result = Ask(title, prompt, shown, null, out string text);
            if (result != DialogResult.OK) return result;
            value = TryParse(text, out decimal number) ? (object)number : text;
            return result;
        }

        /// <summary>Asks for a quantity in the item's unit, telling the unit and its conversion (from/to).</summary>
        public static DialogResult InputQtyBox(string title, string prompt, ref decimal value, string unit, string conversionFrom, string conversionTo, string format)
        {
            var note = string.Join(Environment.NewLine, new[] { unit, conversionFrom, conversionTo }.Where(s => !string.IsNullOrEmpty(s)));
            var result = Ask(title, prompt, Format(value, format), note, out string text);
            if (result != DialogResult.OK) return result;
            if (!TryParse(text, out decimal number)) return DialogResult.Cancel;
            value = number;
            return result;
        }

        private static string Format(decimal value, string format)
        {
            try { return value.ToString(string.IsNullOrEmpty(format) ? "G" : format, CultureInfo.CurrentCulture); }
            catch (FormatException) { return value.ToString(CultureInfo.CurrentCulture); }
        }

        private static bool TryParse(string text, out decimal number)
        {
            return decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out number)
                || decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out number);
        }

        private static DialogResult Ask(string title, string prompt, string value, string note, out string text)
        {
            using (var form = new XtraForm { Text = title, FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent, MinimizeBox = false, MaximizeBox = false, ClientSize = new Size(360, string.IsNullOrEmpty(note) ? 110 : 150) })
            {
                var label = new LabelControl { Text = prompt, Location = new Point(12, 12), AutoSize = true };
                var edit = new TextEdit { Location = new Point(12, 36), Width = 336, Text = value ?? string.Empty };
                form.Controls.Add(label);
                form.Controls.Add(edit);
                int top = 70;
                if (!string.IsNullOrEmpty(note))
                {
                    form.Controls.Add(new LabelControl { Text = note, Location = new Point(12, 64), AutoSize = true });
                    top = 110;
                }
                var ok = new SimpleButton { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(192, top), Width = 75 };
                var cancel = new SimpleButton { Text = "Anuluj", DialogResult = DialogResult.Cancel, Location = new Point(273, top), Width = 75 };
                form.Controls.Add(ok);
                form.Controls.Add(cancel);
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                var result = form.ShowDialog();
                text = edit.Text;
                return result;
            }
        }
    }
}
