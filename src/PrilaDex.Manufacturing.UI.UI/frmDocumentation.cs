using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace PrilaDex.Manufacturing.UI.UI
{
    /// <summary>
    /// The documentation (attachments) of one object, an operation of a card, of an order or of the
    /// operations dictionary: the attachments control of that group ("Operacje technologia",
    /// "Operacje zlecenia", "Operacje główne") in a dialog. The attachments are kept in the object's
    /// own unit of work; OK hands them back to the caller, which saves that unit of work.
    /// </summary>
    public class frmDocumentation : XtraForm
    {
        public UserControlAttachments Attachments { get; }

        public frmDocumentation(string whichGroup, object documentedObject)
        {
            Text = "Dokumentacja - " + whichGroup;
            StartPosition = FormStartPosition.CenterParent;
            Width = 900;
            Height = 600;

            Attachments = new UserControlAttachments(documentedObject, whichGroup) { Dock = DockStyle.Fill };

            var buttons = new PanelControl { Dock = DockStyle.Bottom, Height = 40 };
            var ok = new SimpleButton { Text = "OK", DialogResult = DialogResult.OK, Width = 90, Left = Width - 220, Top = 8, Anchor = AnchorStyles.Top | AnchorStyles.Right };
            var cancel = new SimpleButton { Text = "Anuluj", DialogResult = DialogResult.Cancel, Width = 90, Left = Width - 120, Top = 8, Anchor = AnchorStyles.Top | AnchorStyles.Right };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);

            Controls.Add(Attachments);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }
    }
}
