using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace PrilaDex.Manufacturing.UI.UI
{
    /// <summary>
    /// Error window of the manufacturing program: the message on top with the icon, the details
    /// (exception text, stack trace) in a read-only box below, closed by OK.
    /// </summary>
    public class UIErrorMessage : XtraForm
    {
        /// <summary>An error ("Błąd", the caption the other callers give it) with its details.</summary>
        public UIErrorMessage(string message, string details) : this(message, details, "Błąd", MessageBoxIcon.Error)
        {
        }

        public UIErrorMessage(string message, string details, string caption, MessageBoxIcon icon)
        {
            Message = message ?? string.Empty;
            Details = details ?? string.Empty;
            MessageBoxIcon = icon;
            Text = caption ?? string.Empty;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(560, 320);
            MinimizeBox = false;
            MaximizeBox = false;

            var top = new Panel { Dock = DockStyle.Top, Height = 56 };
            var picture = new PictureBox { Location = new Point(12, 12), Size = new Size(32, 32), SizeMode = PictureBoxSizeMode.StretchImage, Image = IconOf(icon)?.ToBitmap() };
            var label = new Label { Text = Message, Location = new Point(56, 12), Size = new Size(490, 40), AutoEllipsis = true };
            top.Controls.Add(picture);
            top.Controls.Add(label);

            var details_ = new TextBox { Text = Details, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill };
            var bottom = new Panel { Dock = DockStyle.Bottom, Height = 40 };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Right | AnchorStyles.Bottom, Location = new Point(470, 8), Size = new Size(80, 24) };
            bottom.Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = ok;

            Controls.Add(details_);
            Controls.Add(bottom);
            Controls.Add(top);
        }

        public string Message { get; }

        public string Details { get; }

        public MessageBoxIcon MessageBoxIcon { get; }

        private static Icon IconOf(MessageBoxIcon icon)
        {
            switch (icon)
            {
                case MessageBoxIcon.Error: return SystemIcons.Error;
                case MessageBoxIcon.Warning: return SystemIcons.Warning;
                case MessageBoxIcon.Question: return SystemIcons.Question;
                case MessageBoxIcon.Information: return SystemIcons.Information;
                default: return null;
            }
        }
    }
}
