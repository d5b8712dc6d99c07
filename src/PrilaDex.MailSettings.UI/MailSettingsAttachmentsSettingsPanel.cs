using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PrilaDex.MailSettings.UI
{
    /// <summary>
    /// The mail settings row of attachment protection: a password that sent PDFs are encrypted with
    /// (other files go in a password-protected archive), kept under the key "Password" of the
    /// attachments settings that FDocumentsSending reads. An empty password sends attachments as they are.
    /// 005's MailSettingsControl.Designer.cs places this panel; its file is not in the part.
    /// </summary>
    public class MailSettingsAttachmentsSettingsPanel : UserControl
    {
        private const string PasswordKey = "Password";

        public delegate void ShowMessageEvent(object source, string message);

        public event ShowMessageEvent OnShowError;

        public event ShowMessageEvent OnShowInfo;

        public EventHandler OnDataChange;

        private readonly CheckBox _protect;
        private readonly TextBox _password;
        private bool _loading;

        public MailSettingsAttachmentsSettingsPanel()
        {
            _protect = new CheckBox { Text = "Zabezpiecz załączniki hasłem:", AutoSize = true, Location = new Point(3, 4) };
            _password = new TextBox { UseSystemPasswordChar = true, Location = new Point(220, 2), Width = 200, Enabled = false };
            _protect.CheckedChanged += (s, e) =>
            {
                _password.Enabled = _protect.Checked;
                if (!_protect.Checked)
                    _password.Text = string.Empty;
                DataChange(this, e);
            };
            _password.TextChanged += (s, e) => DataChange(this, e);
            Controls.Add(_protect);
            Controls.Add(_password);
            Size = new Size(714, 26);
        }

        public virtual void ShowError(string message)
        {
            if (OnShowError != null)
                OnShowError(this, message);
        }

        public virtual void ShowInfo(string message)
        {
            if (OnShowInfo != null)
                OnShowInfo(this, message);
        }

        public virtual void DataChange(object sender, EventArgs e)
        {
            if (!_loading && OnDataChange != null)
                OnDataChange(this, e);
        }

        /// <summary>The settings shown (null or no password: protection off); reading gives them back as edited.</summary>
        public Dictionary<string, string> ParameterValues
        {
            get
            {
                var values = new Dictionary<string, string>();
                values[PasswordKey] = _protect.Checked ? _password.Text : string.Empty;
                return values;
            }
            set
            {
                _loading = true;
                try
                {
                    string password = null;
                    if (value != null)
                        value.TryGetValue(PasswordKey, out password);
                    _protect.Checked = !string.IsNullOrEmpty(password);
                    _password.Text = password ?? string.Empty;
                }
                finally
                {
                    _loading = false;
                }
            }
        }
    }
}
