/*
 * Builds a fixed-size modal dialog in code, with a checkbox and a short-format date picker in a
 * top strip and OK and Anuluj in a bottom strip. The two input fields are public so the caller can
 * read the box and the date after ShowDialog.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace PrilaDex.Manufacturing.UI
{
    /// <summary>
    /// The schedule's dialog of an order group's due date: the date is given only while its box is checked;
    /// the scheduler applies it (or clears the due date) on OK.
    /// </summary>
    public class frmChangeDeadline : XtraForm
    {
        public CheckBox chkDeadline = new CheckBox { Text = "Termin realizacji", AutoSize = true };
        public DateTimePicker fldDeadline = new DateTimePicker { Format = DateTimePickerFormat.Short, Width = 120 };
        /// <summary>
        /// Each button carries its DialogResult, so a click closes the dialog with that result.
        /// AcceptButton and CancelButton below map Enter and Esc to these buttons.
        /// </summary>
        readonly Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK };
        readonly Button btnCancel = new Button { Text = "Anuluj", DialogResult = DialogResult.Cancel };

        public frmChangeDeadline()
        {
            Text = "Zmiana terminu";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            Width = 320;
            Height = 150;
            AcceptButton = btnOK;
            CancelButton = btnCancel;

            var fields = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(8) };
            fields.Controls.Add(chkDeadline);
            fields.Controls.Add(fldDeadline);
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Padding = new Padding(8) };
            buttons.Controls.Add(btnCancel);
            buttons.Controls.Add(btnOK);
            Controls.Add(buttons);
            Controls.Add(fields);

            // The picker is enabled only while the box is checked, and is updated on each change
            // of the box.
            chkDeadline.CheckedChanged += (s, e) => fldDeadline.Enabled = chkDeadline.Checked;
        }
    }
}
