/*
 * Edits SMTP connection settings in a panel and converts them to and from a
 * System.Net.Mail.SmtpClient. SetSmtpClient fills the controls from a client and records who
 * entered the password, and GetSmtpClient builds a new client from the controls and reports that
 * user back. The stored password can only be shown or copied when no one is recorded as its
 * author, or the author matches the logged-in user. Errors, field hints and edits are passed to
 * the host through the OnShowError, OnShowInfo and OnDataChange callbacks.
 */
using Symfonia.Common.Defs;
using Symfonia.Common.Users;
using System;
using System.ComponentModel;
using System.Net;
using System.Net.Mail;
using System.Windows.Forms;

namespace PrilaDex.MailSettings.UI
{
    public partial class MailSettingsSmtpPanel : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// True when no author is recorded for the password or the author equals CurrentUserId; it
        /// is recomputed on every DataEntryUserId assignment.
        /// </summary>
        public bool CanSeePassword { get; protected set; } = false;
        /// <summary>
        /// Set only while SetSmtpClient writes the controls, so the password handlers ignore those
        /// programmatic changes.
        /// </summary>
        private bool IgnoreEvents { get; set; } = false;
        private string dataEntryUserId = null;

        public string DataEntryUserId
        {
            get { return dataEntryUserId; }
            protected set 
            { 
                dataEntryUserId = value;
                // The current user is resolved before the comparison below, so a first assignment
                // compares against a real id rather than null.
                SetCurrentUserId();
                CanSeePassword = DataEntryUserId == null || DataEntryUserId == CurrentUserId;
            }
        }
        public string CurrentUserId { get; protected set; }

        /// <summary>
        /// Queries the login service only while CurrentUserId is null; if that call fails, the id
        /// stays null.
        /// </summary>
        private void SetCurrentUserId()
        {
            IIdentifier uid;
            if (CurrentUserId == null && Symfonia.Common.Users.FLoginService.GetCurrentUserId(out uid).Success)
            {
                CurrentUserId = uid.GuidId.ToString();
            }
        }

        public MailSettingsSmtpPanel()
        {
            InitializeComponent();
            ttMailSettings.InitialDelay = 200;
            ttMailSettings.ShowAlways = true;
            ttMailSettings.SetToolTip(tbSmtpHost, "Podaj nazwę lub adres IP serwera SMTP. \nnp: 'smtp.gmail.com'");
            ttMailSettings.SetToolTip(tbSmtpLogin, "Dane uwierzytelniające: \nNazwa użytkownika");
            ttMailSettings.SetToolTip(tbSmtpPassword, "Dane uwierzytelniające: \nHasło \n\nUWAGA: hasło widoczne jest tylko dla użytkownika który je wprowadził. \nInni użytkownicy nie mogę edytować hasła ale mogą wprowadzić nowe.");
            ttMailSettings.SetToolTip(cbSmtpPasswordShow, "Pokaż hasło \nTa kontrolka jest dostępna tylko dla użytkownika który wprowadził hasło.");

            ttMailSettings.SetToolTip(tbSmtpPort, "Podaj numer portu. \nTypowo: \n  587 - TLS \n  465 - SSL \n  25");
            ttMailSettings.SetToolTip(cbSmtpEnableSsl, "Określ, czy program SmtpClient używa SSL (Secure Sockets Layer), aby zaszyfrować połączenie.");
            ttMailSettings.SetToolTip(tbSmtpTimeout, "Maksymalny czas oczekiwania na połączenie z serwerem w milisekundach.");
        }

        /// <summary>
        /// The field variable records the step in progress, so the error names it. For example, an
        /// empty port makes int.Parse throw with field "Port". Any failure shows the error, marks
        /// the login and password boxes, and throws a new Exception carrying the same text.
        /// </summary>
        public SmtpClient GetSmtpClient(out string dataEntryUserId)
        {
            string field = "";
            SmtpClient client = new SmtpClient();
            try
            {
                // Falls back to the current user when no author is recorded, for example for a new
                // password.
                dataEntryUserId = DataEntryUserId ?? CurrentUserId;

                client.DeliveryMethod = SmtpDeliveryMethod.Network;
                client.UseDefaultCredentials = false;
                client.EnableSsl = cbSmtpEnableSsl.Checked;

                field = "Host";
                client.Host = tbSmtpHost.Text;
                field = "Port";
                client.Port = int.Parse(tbSmtpPort.Text);
                field = "Login i Hasło";
                if(string.IsNullOrWhiteSpace(tbSmtpLogin.Text) || string.IsNullOrWhiteSpace(tbSmtpPassword.Text))
                    throw new Exception("Nie podano loginu lub hasła do serwera SMTP");
                client.Credentials = new NetworkCredential(tbSmtpLogin.Text, tbSmtpPassword.Text);
                field = "Timeout";
                client.Timeout = int.Parse(tbSmtpTimeout.Text);
            }
            catch (Exception e)
            {
                string mess = string.Format("Nieprawidłowa konfiguracja SMTP. " +
                                "\nPole '{0}' \n{1}\n{2}", field, e.Message, e.InnerException?.Message);
                ShowError(mess);
                // Both validators ignore their arguments, so null is passed here.
                tbValidating(null, null);
                throw new Exception(mess);
            }
            return client;
        }

        private void tbValidating(object sender, CancelEventArgs e)
        {
            tbSmtpPassword_Validating(sender, e);
            tbSmtpLogin_Validating(sender, e);
        }

        /// <summary>
        /// An empty password is flagged here, but a whitespace-only one is not. GetSmtpClient
        /// rejects both.
        /// </summary>
        private void tbSmtpPassword_Validating(object sender, CancelEventArgs e)
        {
            errorProvider.SetError(tbSmtpPassword, string.IsNullOrEmpty(tbSmtpPassword.Text) ?  "Hasło nie może być puste!" : null );
        }
        private void tbSmtpLogin_Validating(object sender, CancelEventArgs e)
        {
            errorProvider.SetError(tbSmtpLogin, string.IsNullOrWhiteSpace(tbSmtpLogin.Text) ? "Login nie może być pusty!" : null);
        }

        /// <summary>
        /// A null client resets the fields to defaults and makes the password visible. A client
        /// whose Credentials is not a NetworkCredential causes a null dereference, which is caught
        /// and reported through ShowError.
        /// </summary>
        public void SetSmtpClient(SmtpClient smtpClient, string dataEntryUserId)
        {
            try
            {
                // Clearing the id makes the DataEntryUserId setter fetch it again from the login
                // service.
                CurrentUserId = null;
                IgnoreEvents = true;
                if (smtpClient != null)
                {
                    cbSmtpEnableSsl.Checked = smtpClient.EnableSsl;
                    tbSmtpHost.Text = smtpClient.Host;
                    tbSmtpPort.Text = smtpClient.Port.ToString();
                    tbSmtpLogin.Text = (smtpClient.Credentials as NetworkCredential).UserName;
                    tbSmtpPassword.Text = (smtpClient.Credentials as NetworkCredential).Password;
                    tbSmtpTimeout.Text = smtpClient.Timeout.ToString();
                    // An empty password has no author, so anyone may see or replace it.
                    DataEntryUserId = string.IsNullOrEmpty(tbSmtpPassword.Text) ? null : dataEntryUserId;
                }
                else
                {
                    tbSmtpHost.Text = "smtp.gmail.com";
                    tbSmtpPort.Text = "587";
                    tbSmtpLogin.Text = "";
                    tbSmtpPassword.Text = "";
                    tbSmtpTimeout.Text = "5000";
                    DataEntryUserId = null;
                    CanSeePassword = true;
                }
            }
            catch (Exception ex)
            {
                ShowError(string.Format("Nieprawidłowa konfiguracja SMTP.\n{0}\n{1}", ex.Message, ex.InnerException?.Message));
            }
            finally
            {
                // Runs even after a failure, so the masking matches CanSeePassword and events are
                // re-enabled.
                RefreshButtonsEnability();
                IgnoreEvents = false;
            }
        }
        /// <summary>
        /// Unticks and disables "show" when the password may not be seen, then masks or unmasks it.
        /// For example, CanSeePassword false and Checked true gives Checked false and PasswordChar
        /// '*'.
        /// </summary>
        private void RefreshButtonsEnability()
        {
            cbSmtpPasswordShow.Enabled = CanSeePassword;
            cbSmtpPasswordShow.Checked = cbSmtpPasswordShow.Checked && CanSeePassword;
            tbSmtpPassword.PasswordChar = cbSmtpPasswordShow.Checked ? '\0' : '*';
        }

        public event ShowMessageEvent OnShowError;
        public virtual void ShowError(string message)
        {
            if (OnShowError != null)
                OnShowError(this, message);
        }
        public event ShowMessageEvent OnShowInfo;
        public virtual void ShowInfo(string message)
        {
            if (OnShowInfo != null)
                OnShowInfo(this, message);
        }
        public delegate void ShowMessageEvent(object source, string message);
        /// <summary>
        /// A public delegate field rather than an event, so the host can assign it directly. Every
        /// edit control's change event is routed through DataChange.
        /// </summary>
        public EventHandler OnDataChange;
        
        public virtual void DataChange(object sender, EventArgs e)
        {
            if (OnDataChange != null)
            {
                OnDataChange(this, e);
            }
        }

        /// <summary>
        /// Uses the control's tooltip text as the hint passed to ShowInfo.
        /// </summary>
        private void mailSettingsControl_Enter(object sender, EventArgs e)
        {
            Control c = sender as Control;
            if (c != null)
            {
                ShowInfo(ttMailSettings.GetToolTip(c));
            }
        }

        /// <summary>
        /// Only digits and control keys such as Backspace reach the box.
        /// </summary>
        private void tbSmtpPort_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = !char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar);
        }

        private void tbSmtpTimeout_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = !char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar);
        }

        /// <summary>
        /// A user who may not see the password can only replace it. Entering the box clears it and
        /// makes that user the author, so CanSeePassword becomes true.
        /// </summary>
        private void tbSmtpPassword_Enter(object sender, EventArgs e)
        {
            if (!CanSeePassword)
            {
                // jeśli nie ma pełanego dostępu to przyjmuj tylko nowe hasło:
                tbSmtpPassword.Text = "";
                DataEntryUserId = CurrentUserId;
                RefreshButtonsEnability();
            }
            mailSettingsControl_Enter(sender, e);
        }

        private void cbSmtpPasswordShow_CheckedChanged(object sender, System.EventArgs e)
        {
            if (IgnoreEvents)
                return;
            tbSmtpPassword.PasswordChar = (cbSmtpPasswordShow.Checked && CanSeePassword) ? '\0' : '*';
        }

        private void tbSmtpPassword_TextChanged(object sender, EventArgs e)
        {
            if (IgnoreEvents)
                return;

            DataChange(sender, e);
        }

        /// <summary>
        /// While the password is hidden from this user, key combinations with only Control held are
        /// swallowed and the selection is cleared.
        /// </summary>
        private void tbSmtpPassword_KeyDown(object sender, KeyEventArgs e)
        {
            if(IgnoreEvents)
            {
                e.Handled = true; 
                return;
            }

            if (!CanSeePassword)
            {
                if(e.Modifiers == Keys.Control)
                {
                    e.Handled = true;
                    tbSmtpPassword.SelectionLength = 0;
                }
            }
        }

        /// <summary>
        /// Any visibility change unticks "show"; the CheckedChanged handler then masks the password
        /// again.
        /// </summary>
        private void tbSmtpPassword_VisibleChanged(object sender, EventArgs e)
        {
            // jeśli ustawione widoczne - zresetuj 'pokaż' 
            cbSmtpPasswordShow.Checked = false;
        }
    }
}
