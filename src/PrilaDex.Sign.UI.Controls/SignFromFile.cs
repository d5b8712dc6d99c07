/*
 * Adds a certificate-file row and a password row under the base name row. The browse button fills
 * in the path, and also the name while that box is still empty. ValidateControl adds file checks
 * to the base name check, and callers read FilePath and Password after it passes.
 */
using System;
using System.IO;
using System.Windows.Forms;
using PrilaDex.DocumentsSystem.UI.temp.signs.Resources;

namespace PrilaDex.Sign.UI.Controls
{
    /// <summary>
    /// New sign or stamp loaded from a certificate file (with its private key): the file path,
    /// chosen through a file dialog, and the file's password.
    /// </summary>
    public class SignFromFile : BaseSignFrom
    {
        private readonly Label lblFile;
        private readonly TextBox tbFile;
        private readonly Button btnSearch;
        private readonly Label lblPassword;
        private readonly TextBox tbPassword;

        public SignFromFile(bool stamp) : base(stamp)
        {
            // These rows sit at y 29 and 55, under the base row at y 3, and their tab indices
            // continue from the base's 0 and 1.
            lblFile = new Label { AutoSize = true, Location = new System.Drawing.Point(1, 33), Text = TextResource.File };
            tbFile = new TextBox { Location = new System.Drawing.Point(78, 29), Size = new System.Drawing.Size(347, 20), TabIndex = 2 };
            btnSearch = new Button { Location = new System.Drawing.Point(431, 28), Size = new System.Drawing.Size(75, 22), Text = TextResource.Search, TabIndex = 3 };
            btnSearch.Click += btnSearch_Click;
            lblPassword = new Label { AutoSize = true, Location = new System.Drawing.Point(1, 59), Text = TextResource.Password };
            tbPassword = new TextBox { Location = new System.Drawing.Point(78, 55), Size = new System.Drawing.Size(203, 20), UseSystemPasswordChar = true, TabIndex = 4 };
            Controls.Add(lblFile);
            Controls.Add(tbFile);
            Controls.Add(btnSearch);
            Controls.Add(lblPassword);
            Controls.Add(tbPassword);
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                // Description|pattern pairs: the first entry lists .pfx and .p12 files, the second
                // lists every file.
                dialog.Filter = "*.pfx;*.p12|*.pfx;*.p12|*.*|*.*";
                // The dialog opens on the path already typed.
                dialog.FileName = tbFile.Text;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    tbFile.Text = dialog.FileName;
                    // The name is derived only while the box is empty, so C:\keys\office.p12 gives
                    // office; a name made of spaces counts as filled, because Text isn't trimmed
                    // here.
                    if (String.IsNullOrEmpty(tbName.Text))
                        tbName.Text = Path.GetFileNameWithoutExtension(dialog.FileName);
                }
            }
        }

        public string FilePath
        {
            get { return tbFile.Text.Trim(); }
        }

        public string Password
        {
            // Returned untrimmed, unlike FilePath, so leading or trailing spaces stay part of the
            // password.
            get { return tbPassword.Text; }
        }

        public bool PasswordVisible
        {
            // Write-only; hides or shows the label and the box together.
            set { lblPassword.Visible = tbPassword.Visible = value; }
        }

        /// <summary>Besides the name, a file must be chosen and must exist.</summary>
        public new bool ValidateControl()
        {
            // The base clears earlier errors first, so only this run's errors stay visible;
            // through a BaseSignFrom reference only the base name check runs, since this method
            // hides it rather than overriding it.
            bool result = base.ValidateControl();
            if (String.IsNullOrEmpty(FilePath))
            {
                // File errors are placed on the browse button, not on the path box.
                errProvider.SetError(btnSearch, TextResource.errChooseFile);
                result = false;
            }
            else if (!File.Exists(FilePath))
            {
                errProvider.SetError(btnSearch, TextResource.errFileNotExist);
                result = false;
            }
            return result;
        }
    }
}
