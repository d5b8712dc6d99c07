using System;
using System.Drawing;
using System.Windows.Forms;
using PrilaDex.DocumentsSystem;
using PrilaDex.DocumentsSystem.Services;
using PrilaDex.DocumentsSystem.UI.temp.signs.Resources;
using PrilaDex.Sign.UI.Controls;
using Symfonia.Common.Defs;

namespace PrilaDex.Sign.UI.Forms
{
    /// <summary>
    /// Dialog with the details of a signature or stamp (titled as the part's texts name them). Its name, activity and default flag can be changed
    /// where the user may manage the sign; "Zapisz" stores them and closes the dialog.
    /// </summary>
    public class FormSignDetails : Form
    {
        private readonly SignDetails details;
        private readonly Button save;

        public FormSignDetails(ISign sign)
        {
            Text = sign != null && sign.Stamp ? TextResource.StampDetailsForm : TextResource.SignDetailsForm;
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;

            details = new SignDetails { Dock = DockStyle.Fill };
            details.Sign = sign;
            details.DataChanged += (s, e) => save.Enabled = true;

            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            Button close = new Button { Text = "Zamknij", DialogResult = DialogResult.Cancel };
            save = new Button { Text = "Zapisz", Enabled = false };
            save.Click += (s, e) => Save();
            buttons.Controls.Add(close);
            buttons.Controls.Add(save);

            Controls.Add(details);
            Controls.Add(buttons);
            CancelButton = close;
            ClientSize = new Size(Math.Max(details.PreferredSize.Width, 420), details.PreferredSize.Height + buttons.PreferredSize.Height);
        }

        private void Save()
        {
            details.FillSignFromControl();
            if (Messenger.ShowResult(FSigns.SaveSign(details.Sign)).Error)
                return;
            details.UnsavedChanges = false;
            DialogResult = DialogResult.OK;
        }
    }
}
