using System;
using System.Windows.Forms;
using PrilaDex.DocumentsSystem.UI.temp.signs.Resources;

namespace PrilaDex.Sign.UI.Controls
{
    /// <summary>
    /// Common top of the new sign/stamp panels: the sign's name and whether it becomes the default
    /// one. A stamp takes the feminine texts (_f), a signature the masculine ones (_m). Subclasses
    /// place their own fields below the first row and validate after the base.
    /// </summary>
    public class BaseSignFrom : UserControl
    {
        protected ErrorProvider errProvider;
        protected Label lblName;
        protected TextBox tbName;
        protected CheckBox chkDefault;
        protected readonly bool stamp;

        public BaseSignFrom() : this(false)
        {
        }

        public BaseSignFrom(bool stamp)
        {
            this.stamp = stamp;
            errProvider = new ErrorProvider();
            errProvider.ContainerControl = this;
            lblName = new Label { AutoSize = true, Location = new System.Drawing.Point(1, 7), Text = TextResource.Name, Name = "lblName" };
            tbName = new TextBox { Location = new System.Drawing.Point(78, 3), Size = new System.Drawing.Size(203, 20), Name = "tbName", TabIndex = 0 };
            chkDefault = new CheckBox
            {
                AutoSize = true,
                Location = new System.Drawing.Point(293, 5),
                Name = "chkDefault",
                TabIndex = 1,
                Text = stamp ? TextResource.Default_f : TextResource.Default_m
            };
            Controls.Add(lblName);
            Controls.Add(tbName);
            Controls.Add(chkDefault);
            Size = new System.Drawing.Size(530, 80);
        }

        public string SignName
        {
            get { return tbName.Text.Trim(); }
            set { tbName.Text = value; }
        }

        public bool SignDefault
        {
            get { return chkDefault.Checked; }
            set { chkDefault.Checked = value; }
        }

        /// <summary>The name is required; the error is shown beside the name box.</summary>
        public bool ValidateControl()
        {
            errProvider.Clear();
            if (String.IsNullOrEmpty(SignName))
            {
                errProvider.SetError(tbName, TextResource.errStampNameEmpty);
                return false;
            }
            return true;
        }
    }
}
