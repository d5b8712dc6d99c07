using System.Drawing;
using System.Windows.Forms;

namespace PrilaDex.Manufacturing.Core
{
    /// <summary>
    /// The small "please wait" window Manufacturing shows while a long start runs (opened through the
    /// splash screen manager): a caption and, below it, what is being done.
    /// </summary>
    public class UIWaitForm : Form
    {
        public UIWaitForm()
        {
            FormBorderStyle = FormBorderStyle.FixedSingle;
            ControlBox = false;
            ShowInTaskbar = false;
            TopMost = true;
            ClientSize = new Size(320, 90);
            // The caption is the first label and the description the second, the order in which the
            // splash screen manager writes them.
            var caption = new Label { Bounds = new Rectangle(0, 0, 320, 30), Font = new Font(Font, FontStyle.Bold), TextAlign = ContentAlignment.MiddleCenter };
            var description = new Label { Bounds = new Rectangle(0, 30, 320, 60), TextAlign = ContentAlignment.MiddleCenter };
            Controls.Add(caption);
            Controls.Add(description);
            TextChanged += (s, e) => caption.Text = Text;
        }
    }
}
