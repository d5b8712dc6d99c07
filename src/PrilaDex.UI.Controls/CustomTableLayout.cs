using System.Drawing;
using System.Windows.Forms;

namespace PrilaDex.UI.Controls
{
    /// <summary>
    /// A table layout whose outer top and / or bottom cell border can be left out (painted over with
    /// the parent's background), so that stacked tables share one line between them.
    /// </summary>
    public class CustomTableLayout : TableLayoutPanel
    {
        private bool _removeLowBorder;
        private bool _removeTopBorder;

        public CustomTableLayout()
        {
            DoubleBuffered = true;
        }

        public bool RemoveLowBorder
        {
            get { return _removeLowBorder; }
            set { _removeLowBorder = value; Invalidate(); }
        }

        public bool RemoveTopBorder
        {
            get { return _removeTopBorder; }
            set { _removeTopBorder = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (CellBorderStyle == TableLayoutPanelCellBorderStyle.None || (!_removeLowBorder && !_removeTopBorder))
                return;
            Color background = Parent != null ? Parent.BackColor : BackColor;
            using (var pen = new Pen(background))
            {
                if (_removeTopBorder)
                    e.Graphics.DrawLine(pen, 0, 0, Width - 1, 0);
                if (_removeLowBorder)
                    e.Graphics.DrawLine(pen, 0, Height - 1, Width - 1, Height - 1);
            }
        }
    }
}
