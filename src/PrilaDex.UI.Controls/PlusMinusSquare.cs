using System.Drawing;
using System.Windows.Forms;

namespace PrilaDex.UI.Controls
{
    /// <summary>What the expand / collapse square shows.</summary>
    public enum PlusMinusSquareState
    {
        Plus,
        Minus
    }

    /// <summary>
    /// The small expand / collapse square of a group header: a framed square with a plus (group
    /// collapsed) or a minus (group open). The owner switches State in its Click handler.
    /// </summary>
    public class PlusMinusSquare : Control
    {
        private PlusMinusSquareState _state = PlusMinusSquareState.Plus;

        public PlusMinusSquare()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            Size = new Size(11, 11);
            Cursor = Cursors.Hand;
        }

        public PlusMinusSquareState State
        {
            get { return _state; }
            set
            {
                if (_state == value)
                    return;
                _state = value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int w = ClientSize.Width - 1, h = ClientSize.Height - 1;
            if (w < 4 || h < 4)
                return;
            using (var pen = new Pen(ForeColor))
            {
                e.Graphics.DrawRectangle(pen, 0, 0, w, h);
                int midY = h / 2, midX = w / 2;
                e.Graphics.DrawLine(pen, 2, midY, w - 2, midY);
                if (_state == PlusMinusSquareState.Plus)
                    e.Graphics.DrawLine(pen, midX, 2, midX, h - 2);
            }
        }
    }
}
