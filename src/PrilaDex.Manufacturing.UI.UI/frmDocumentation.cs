using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace PrilaDex.Manufacturing.UI.UI
{
    /// <summary>
    /// The documentation (attachments) of one operation, shown in a dialog: the attachments panel
    /// (UserControlAttachments) of the object at the level the caption names ("Operacje główne",
    /// "Operacje technologia", "Operacje zlecenia"). The panel works in the object's session; the
    /// caller saves on OK or drops on Cancel.
    /// </summary>
    public class frmDocumentation : XtraForm
    {
        public frmDocumentation(string caption, object documentationObject)
        {
            Text = "Dokumentacja: " + caption;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(900, 560);
            var buttons = new PanelControl { Dock = DockStyle.Bottom, Height = 40 };
            var ok = new SimpleButton { Text = "OK", DialogResult = DialogResult.OK, Size = new Size(90, 26), Anchor = AnchorStyles.Top | AnchorStyles.Right, Location = new Point(ClientSize.Width - 200, 7) };
            var cancel = new SimpleButton { Text = "Anuluj", DialogResult = DialogResult.Cancel, Size = new Size(90, 26), Anchor = AnchorStyles.Top | AnchorStyles.Right, Location = new Point(ClientSize.Width - 100, 7) };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.Add(new UserControlAttachments(documentationObject, caption) { Dock = DockStyle.Fill });
            Controls.Add(buttons);
        }
    }
}
