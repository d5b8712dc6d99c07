using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace PrilaDex.Manufacturing.UI
{
    /// <summary>
    /// The schedule's dialog of a task's parameters: how many resources may work on it, its earliest start
    /// (when checked), as soon as possible, its calendar and the resources assigned. The scheduler fills the
    /// controls, shows the dialog and applies what was chosen on OK.
    /// </summary>
    public class frmTaskParamsChange : XtraForm
    {
        public NumericUpDown fldResourcesCount = new NumericUpDown { Minimum = 1, Maximum = 999, Width = 80 };
        public CheckBox chkEarliestStartDate = new CheckBox { Text = "Najwcześniejszy start", AutoSize = true };
        public DateTimePicker dateEarliestStartDate = new DateTimePicker { Format = DateTimePickerFormat.Short, Width = 120 };
        public CheckBox chkASAP = new CheckBox { Text = "Jak najwcześniej (ASAP)", AutoSize = true };
        public ComboBox cmbCalendars = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 240 };
        public CheckedListBox chklbResources = new CheckedListBox { DisplayMember = "Text", CheckOnClick = true, Dock = DockStyle.Fill };
        readonly Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK };
        readonly Button btnCancel = new Button { Text = "Anuluj", DialogResult = DialogResult.Cancel };

        public frmTaskParamsChange()
        {
            Text = "Parametry zadania";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            Width = 420;
            Height = 460;
            AcceptButton = btnOK;
            CancelButton = btnCancel;

            var fields = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 2, Padding = new Padding(8) };
            fields.Controls.Add(new Label { Text = "Liczba zasobów", AutoSize = true }, 0, 0);
            fields.Controls.Add(fldResourcesCount, 1, 0);
            fields.Controls.Add(chkEarliestStartDate, 0, 1);
            fields.Controls.Add(dateEarliestStartDate, 1, 1);
            fields.Controls.Add(chkASAP, 0, 2);
            fields.Controls.Add(new Label { Text = "Kalendarz", AutoSize = true }, 0, 3);
            fields.Controls.Add(cmbCalendars, 1, 3);
            fields.Controls.Add(new Label { Text = "Zasoby", AutoSize = true }, 0, 4);

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Padding = new Padding(8) };
            buttons.Controls.Add(btnCancel);
            buttons.Controls.Add(btnOK);

            var resources = new Panel { Dock = DockStyle.Fill, Padding = new Padding(8) };
            resources.Controls.Add(chklbResources);
            Controls.Add(resources);
            Controls.Add(buttons);
            Controls.Add(fields);

            // The earliest start can be given only while its box is checked.
            chkEarliestStartDate.CheckedChanged += (s, e) => dateEarliestStartDate.Enabled = chkEarliestStartDate.Checked;
        }

        /// <summary>Leaves the dialog for viewing only: every field is disabled, Cancel closes it.</summary>
        public void DisableControls()
        {
            foreach (Control c in new Control[] { fldResourcesCount, chkEarliestStartDate, dateEarliestStartDate, chkASAP, cmbCalendars, chklbResources, btnOK })
                c.Enabled = false;
        }
    }
}
