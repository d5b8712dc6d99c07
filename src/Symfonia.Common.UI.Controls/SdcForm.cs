using System.Windows.Forms;

namespace Symfonia.Common.UI.Controls
{
    /// <summary>The program's plain dialog window that hosts one control filling its client area.</summary>
    public class SdcForm : Form
    {
        public SdcForm()
        {
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
        }

        /// <summary>Puts the control in the window, filling it.</summary>
        public void HostControl(Control control)
        {
            control.Dock = DockStyle.Fill;
            Controls.Add(control);
        }
    }
}
