using System;
using System.Drawing;
using System.Windows.Forms;

namespace PrilaDex.Documents.UI
{
    /// <summary>
    /// Check box shown as a flat button with a state picture before its text: a ticked box when
    /// checked, an empty box when not (or no picture when NoneUncheckedImage is set). ReadOnly
    /// keeps the user from changing the state; bindings and code still set Checked.
    /// </summary>
    public class CheckBoxImage : CheckBox
    {
        private static readonly Image checkedImage = DrawState(true);
        private static readonly Image uncheckedImage = DrawState(false);
        private bool noneUncheckedImage;
        private bool readOnly;

        public CheckBoxImage()
        {
            Appearance = Appearance.Button;
            UpdateImage();
        }

        public bool NoneUncheckedImage
        {
            get { return noneUncheckedImage; }
            set { noneUncheckedImage = value; UpdateImage(); }
        }

        /// <summary>Grow-and-shrink as on a button: the designer sizes the status lines with it.</summary>
        public AutoSizeMode AutoSizeMode
        {
            get { return GetAutoSizeMode(); }
            set { SetAutoSizeMode(value); }
        }

        public bool ReadOnly
        {
            get { return readOnly; }
            set { readOnly = value; AutoCheck = !value; }
        }

        protected override void OnCheckedChanged(EventArgs e)
        {
            UpdateImage();
            base.OnCheckedChanged(e);
        }

        private void UpdateImage()
        {
            Image = Checked ? checkedImage : (noneUncheckedImage ? null : uncheckedImage);
        }

        private static Image DrawState(bool ticked)
        {
            Bitmap bitmap = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.Transparent);
                g.DrawRectangle(Pens.Gray, 1, 1, 13, 13);
                if (ticked)
                {
                    using (Pen pen = new Pen(Color.Green, 2F))
                        g.DrawLines(pen, new[] { new Point(4, 8), new Point(7, 11), new Point(12, 4) });
                }
            }
            return bitmap;
        }
    }
}
