using System.Windows.Forms;

namespace Symfonia.Common.UI.OGS
{
    /// <summary>The parts of the old (WinForms) application shell that modules reach.</summary>
    public static class FOGS
    {
        /// <summary>The status strip of the shell's main window: labels that modules show there.</summary>
        public static class FStatusStrip
        {
            /// <summary>The shell's status strip; set by the shell when its main window is made.</summary>
            public static StatusStrip StatusStrip { get; set; }

            /// <summary>
            /// Shows <paramref name="text"/> in the label named <paramref name="labelName"/> (added at the
            /// end of the strip when it is not there yet); nothing happens without a strip.
            /// </summary>
            public static void UpdateStatusStripLabel(string labelName, string text, bool visible)
            {
                var strip = StatusStrip;
                if (strip == null || strip.IsDisposed)
                {
                    return;
                }

                if (strip.InvokeRequired)
                {
                    strip.BeginInvoke(new MethodInvoker(() => UpdateStatusStripLabel(labelName, text, visible)));
                    return;
                }

                var items = strip.Items.Find(labelName, false);
                var label = items.Length > 0 ? items[0] : null;
                if (label == null)
                {
                    label = new ToolStripStatusLabel { Name = labelName };
                    strip.Items.Add(label);
                }

                label.Text = text;
                label.Visible = visible && !string.IsNullOrEmpty(text);
            }
        }
    }
}
