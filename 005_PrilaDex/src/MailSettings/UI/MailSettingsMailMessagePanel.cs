/*
 * A WinForms user control for editing the sender, CC, BCC and delivery-notification settings of a
 * System.Net.Mail MailMessage. SetMailMessage copies a message's values into the text boxes and
 * the combo box, and GetMailMessage builds a new MailMessage from them. The editable controls
 * raise DataChange when their text changes and send their tooltip text through ShowInfo on Enter.
 * A host form listens through OnDataChange, OnShowInfo and OnShowError. The From box is also
 * checked when it loses focus and marked through the ErrorProvider.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Net.Mail;
using System.Text;


namespace PrilaDex.MailSettings.UI
{
    public class MailSettingsMailMessagePanel : UserControl
    {
        public delegate void ShowMessageEvent(object source, string message);
        public event ShowMessageEvent OnShowError;
        public virtual void ShowError(string message)
        {
            // With no subscriber the message is dropped, but GetMailMessage still throws
            // afterwards.
            if (OnShowError != null)
                OnShowError(this, message);
        }
        public event ShowMessageEvent OnShowInfo;
        public virtual void ShowInfo(string message)
        {
            if (OnShowInfo != null)
                OnShowInfo(this, message);
        }
        /// <summary>
        /// This is a public delegate field, not an event, so outside code can also assign it or
        /// invoke it directly.
        /// </summary>
        public EventHandler OnDataChange;
        public virtual void DataChange(object sender, EventArgs e)
        {
            if (OnDataChange != null)
            {
                // The panel itself is passed as the sender, not the control that changed, so
                // listeners cannot tell from the sender which field was edited.
                OnDataChange(this, e);
            }
        }

        private System.ComponentModel.IContainer components = null;
        private ComboBox cbSmtpDeliveryNotificationOptions;
        private Label lbSmtpDeliveryNotificationOptions;
        private Label lbSmtpBccAddress;
        private Label lbSmtpFrom;
        private Label lbSmtpDisplayName;
        private TextBox tbSmtpBccAddress;
        private TextBox tbSmtpFromAddress;
        private TextBox tbSmtpFromDisplayName;
        private Label lbSmtpCcAddress;
        private TextBox tbSmtpCcAddress;
        private ToolTip ttMailSettings;
        private ErrorProvider errorProvider;

        public MailSettingsMailMessagePanel()
        {
            InitializeComponent();
            // The tooltip texts set below are also reused by mailSettingsControl_Enter, which
            // forwards them through ShowInfo.
            ttMailSettings.InitialDelay = 200;
            ttMailSettings.ShowAlways = true;

            ttMailSettings.SetToolTip(tbSmtpFromAddress,
                     "Adres z którego wysyłamy. \nnp: 'adam.przykladowy@poczta.example'");
            ttMailSettings.SetToolTip(tbSmtpFromDisplayName,
                     "Wyświetlana w adresie nazwa użytkownika. \nnp: 'Adam Przykładowy'");
            ttMailSettings.SetToolTip(tbSmtpCcAddress,
                     "Opcjonalne adresy 'Do wiadomości'. " +
                     "\nPoszczególne adresy oddzielone są przecinkami. " +
                     "\nnp: firma@firma.example, \"Anna, Przykład\" <anna.przyklad@poczta.example>, \"Biuro Rachunkowe 'Wzorzec'\" <biuro@biuro.example>");
            ttMailSettings.SetToolTip(tbSmtpBccAddress,
                     "Opcjonalne adresy 'Ukryte do wiadomości'. " +
                     "\nPoszczególne adresy oddzielone są przecinkami. " +
                     "\nnp: firma@firma.example, \"Anna, Przykład\" <anna.przyklad@poczta.example>, \"Biuro Rachunkowe 'Wzorzec'\" <biuro@biuro.example>");
            ttMailSettings.SetToolTip(cbSmtpDeliveryNotificationOptions, 
                         "Opcje powiadomień o dostarczeniu wiadomości e-mail: " +
                         "\nDelay   \t\t- Powiadamiaj, jeśli dostarczanie jest opóźnione. " +
                         "\nNever   \t\t- W żadnym wypadku nie należy generować powiadomienia. " +
                         "\nNone    \t\t- Nie będą wysyłane żadne informacje o powiadomieniach. " +
                         "\nOnFailure \t- Powiadamiaj, jeśli dostarczenie nie powiedzie się. " +
                         "\nOnSuccess \t- Powiadamiaj o pomyślnym dostarczeniu. " +
                         "\n"
                         );
        }
        public MailMessage GetMailMessage()
        {
            // Holds the label of the field being parsed, so the error message can name the field
            // that failed.
            string control = "";
            MailMessage mailMessage = null;
            try
            {
                mailMessage = new MailMessage();

                control = "Adres nadawcy";
                // The MailAddress constructor throws on an empty or malformed address, so an empty
                // From box always ends in the catch block.
                mailMessage.From = new MailAddress(tbSmtpFromAddress.Text, tbSmtpFromDisplayName.Text, System.Text.Encoding.UTF8);
                control = "DW";
                if (!String.IsNullOrEmpty(tbSmtpCcAddress.Text))
                {
                    mailMessage.CC.Add(tbSmtpCcAddress.Text);
                }
                control = "UDW";
                if (!String.IsNullOrEmpty(tbSmtpBccAddress.Text))
                {
                    mailMessage.Bcc.Add(tbSmtpBccAddress.Text);
                }
                control = "Powiadomienia";
                if (!String.IsNullOrEmpty(cbSmtpDeliveryNotificationOptions.Text))
                {
                    // The combo is a DropDownList holding the enum names, so its text parses to a
                    // single enum value. Empty text falls through to None.
                    mailMessage.DeliveryNotificationOptions = (DeliveryNotificationOptions)Enum.Parse(typeof(DeliveryNotificationOptions), cbSmtpDeliveryNotificationOptions.Text);
                }
                else
                {
                    mailMessage.DeliveryNotificationOptions = DeliveryNotificationOptions.None;
                }
            }
            catch( Exception ex)
            {
                // The inner exception part is empty when there is none. The error is reported and
                // then thrown again as a new Exception with the same text, so callers must catch
                // it.
                string message = string.Format("Nieprawidłowa konfiguracja SMTP. \nPole '{0}' \n{1}\n{2}", control, ex.Message, ex.InnerException?.Message);
                ShowError(message);
                throw new Exception(message);
            }

            return mailMessage;
        }

        private void tbSmtpFromAddress_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            //validate adress
            try
            {
                // A throwaway message is built only to reuse the MailAddress parsing with the same
                // arguments that GetMailMessage uses.
                MailMessage mailMessage = new MailMessage();
                mailMessage.From = new MailAddress(tbSmtpFromAddress.Text, tbSmtpFromDisplayName.Text, System.Text.Encoding.UTF8);
                // Passing null clears the error icon. e.Cancel is never set, so focus may still
                // leave an invalid field.
                errorProvider.SetError(tbSmtpFromAddress, null);
            }
            catch (Exception)
            {
                errorProvider.SetError(tbSmtpFromAddress, "Nieprawidłowy adres nadawcy!");
            }
        }

        public void SetMailMessage(MailMessage mailMessage)
        {
            try
            {
                if (mailMessage != null)
                {

                    // When From is null, the ?. yields null and the box ends up empty.
                    tbSmtpFromAddress.Text = mailMessage.From?.Address;
                    tbSmtpFromDisplayName.Text = mailMessage.From?.DisplayName;
                    // FindStringExact returns -1 when no item matches, and that clears the
                    // selection. A combined flags value such as "OnSuccess, OnFailure" matches no
                    // item.
                    cbSmtpDeliveryNotificationOptions.SelectedIndex = cbSmtpDeliveryNotificationOptions.FindStringExact(mailMessage.DeliveryNotificationOptions.ToString());
                    // MailAddressCollection.ToString gives a comma-separated list, which
                    // GetMailMessage can parse back.
                    tbSmtpCcAddress.Text = mailMessage.CC.ToString();
                    tbSmtpBccAddress.Text = mailMessage.Bcc.ToString();
                }
                else
                {
                    tbSmtpFromAddress.Text = "";
                    tbSmtpFromDisplayName.Text = "";
                    // A null message resets the controls to empty fields with None selected.
                    cbSmtpDeliveryNotificationOptions.SelectedIndex = cbSmtpDeliveryNotificationOptions.FindStringExact(DeliveryNotificationOptions.None.ToString());
                    tbSmtpCcAddress.Text = "";
                    tbSmtpBccAddress.Text = "";

                }
            }
            catch (Exception ex)
            {
                // Unlike GetMailMessage, errors here are only reported and are not rethrown.
                ShowError(string.Format("Nieprawidłowa konfiguracja SMTP.\n{0}\n{1}",ex.Message,ex.InnerException?.Message));
            }

        }

        private void mailSettingsControl_Enter(object sender, EventArgs e)
        {
            // A sender that is not a Control is ignored. A control with no tooltip yields an empty
            // string.
            Control mailControl = sender as Control;
            if (mailControl != null)
            {
                ShowInfo(ttMailSettings.GetToolTip(mailControl));
            }
        }
        #region Designer
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components owns the tooltip and the error provider, so disposing it releases both.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cbSmtpDeliveryNotificationOptions = new System.Windows.Forms.ComboBox();
            this.lbSmtpDeliveryNotificationOptions = new System.Windows.Forms.Label();
            this.lbSmtpBccAddress = new System.Windows.Forms.Label();
            this.lbSmtpFrom = new System.Windows.Forms.Label();
            this.lbSmtpDisplayName = new System.Windows.Forms.Label();
            this.tbSmtpBccAddress = new System.Windows.Forms.TextBox();
            this.tbSmtpFromAddress = new System.Windows.Forms.TextBox();
            this.tbSmtpFromDisplayName = new System.Windows.Forms.TextBox();
            this.lbSmtpCcAddress = new System.Windows.Forms.Label();
            this.tbSmtpCcAddress = new System.Windows.Forms.TextBox();
            this.ttMailSettings = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // cbSmtpDeliveryNotificationOptions
            // 
            this.cbSmtpDeliveryNotificationOptions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSmtpDeliveryNotificationOptions.FormattingEnabled = true;
            this.cbSmtpDeliveryNotificationOptions.Items.AddRange(new object[] {
            "None",
            "OnSuccess",
            "OnFailure",
            "Delay",
            "Never"});
            this.cbSmtpDeliveryNotificationOptions.Location = new System.Drawing.Point(120, 77);
            this.cbSmtpDeliveryNotificationOptions.Name = "cbSmtpDeliveryNotificationOptions";
            this.cbSmtpDeliveryNotificationOptions.Size = new System.Drawing.Size(230, 21);
            this.cbSmtpDeliveryNotificationOptions.TabIndex = 65;
            this.cbSmtpDeliveryNotificationOptions.TextChanged += new System.EventHandler(this.DataChange);
            this.cbSmtpDeliveryNotificationOptions.Enter += new System.EventHandler(this.mailSettingsControl_Enter);
            // 
            // lbSmtpDeliveryNotificationOptions
            // 
            this.lbSmtpDeliveryNotificationOptions.AutoSize = true;
            this.lbSmtpDeliveryNotificationOptions.Location = new System.Drawing.Point(35, 80);
            this.lbSmtpDeliveryNotificationOptions.Name = "lbSmtpDeliveryNotificationOptions";
            this.lbSmtpDeliveryNotificationOptions.Size = new System.Drawing.Size(81, 13);
            this.lbSmtpDeliveryNotificationOptions.TabIndex = 66;
            this.lbSmtpDeliveryNotificationOptions.Text = "Powiadomienia:";
            this.lbSmtpDeliveryNotificationOptions.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lbSmtpBccAddress
            // 
            this.lbSmtpBccAddress.AutoSize = true;
            this.lbSmtpBccAddress.Location = new System.Drawing.Point(79, 55);
            this.lbSmtpBccAddress.Name = "lbSmtpBccAddress";
            this.lbSmtpBccAddress.Size = new System.Drawing.Size(37, 13);
            this.lbSmtpBccAddress.TabIndex = 65;
            this.lbSmtpBccAddress.Text = "UDW:";
            this.lbSmtpBccAddress.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lbSmtpFrom
            // 
            this.lbSmtpFrom.AutoSize = true;
            this.lbSmtpFrom.Location = new System.Drawing.Point(33, 5);
            this.lbSmtpFrom.Name = "lbSmtpFrom";
            this.lbSmtpFrom.Size = new System.Drawing.Size(83, 13);
            this.lbSmtpFrom.TabIndex = 64;
            this.lbSmtpFrom.Text = "Adres nadawcy:";
            this.lbSmtpFrom.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lbSmtpDisplayName
            // 
            this.lbSmtpDisplayName.AutoSize = true;
            this.lbSmtpDisplayName.Location = new System.Drawing.Point(387, 5);
            this.lbSmtpDisplayName.Name = "lbSmtpDisplayName";
            this.lbSmtpDisplayName.Size = new System.Drawing.Size(89, 13);
            this.lbSmtpDisplayName.TabIndex = 63;
            this.lbSmtpDisplayName.Text = "Nazwa nadawcy:";
            this.lbSmtpDisplayName.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // tbSmtpBccAddress
            // 
            this.tbSmtpBccAddress.Location = new System.Drawing.Point(120, 52);
            this.tbSmtpBccAddress.Name = "tbSmtpBccAddress";
            this.tbSmtpBccAddress.Size = new System.Drawing.Size(590, 20);
            this.tbSmtpBccAddress.TabIndex = 64;
            this.tbSmtpBccAddress.TextChanged += new System.EventHandler(this.DataChange);
            this.tbSmtpBccAddress.Enter += new System.EventHandler(this.mailSettingsControl_Enter);
            // 
            // tbSmtpFromAddress
            // 
            this.tbSmtpFromAddress.Location = new System.Drawing.Point(120, 2);
            this.tbSmtpFromAddress.Name = "tbSmtpFromAddress";
            this.tbSmtpFromAddress.Size = new System.Drawing.Size(230, 20);
            this.tbSmtpFromAddress.TabIndex = 61;
            this.tbSmtpFromAddress.Text = "nadawca@poczta.example";
            this.tbSmtpFromAddress.TextChanged += new System.EventHandler(this.DataChange);
            this.tbSmtpFromAddress.Enter += new System.EventHandler(this.mailSettingsControl_Enter);
            // 
            // tbSmtpFromDisplayName
            // 
            this.tbSmtpFromDisplayName.Location = new System.Drawing.Point(480, 2);
            this.tbSmtpFromDisplayName.Name = "tbSmtpFromDisplayName";
            this.tbSmtpFromDisplayName.Size = new System.Drawing.Size(230, 20);
            this.tbSmtpFromDisplayName.TabIndex = 62;
            this.tbSmtpFromDisplayName.Text = "Nazwa Nadawcy";
            this.tbSmtpFromDisplayName.TextChanged += new System.EventHandler(this.DataChange);
            this.tbSmtpFromDisplayName.Enter += new System.EventHandler(this.mailSettingsControl_Enter);
            // 
            // lbSmtpCcAddress
            // 
            this.lbSmtpCcAddress.AutoSize = true;
            this.lbSmtpCcAddress.Location = new System.Drawing.Point(87, 30);
            this.lbSmtpCcAddress.Name = "lbSmtpCcAddress";
            this.lbSmtpCcAddress.Size = new System.Drawing.Size(29, 13);
            this.lbSmtpCcAddress.TabIndex = 69;
            this.lbSmtpCcAddress.Text = "DW:";
            this.lbSmtpCcAddress.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // tbSmtpCcAddress
            // 
            this.tbSmtpCcAddress.Location = new System.Drawing.Point(120, 27);
            this.tbSmtpCcAddress.Name = "tbSmtpCcAddress";
            this.tbSmtpCcAddress.Size = new System.Drawing.Size(590, 20);
            this.tbSmtpCcAddress.TabIndex = 63;
            this.tbSmtpCcAddress.TextChanged += new System.EventHandler(this.DataChange);
            this.tbSmtpCcAddress.Enter += new System.EventHandler(this.mailSettingsControl_Enter);
            // 
            // MailSettingsMailMessagePanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lbSmtpCcAddress);
            this.Controls.Add(this.tbSmtpCcAddress);
            this.Controls.Add(this.cbSmtpDeliveryNotificationOptions);
            this.Controls.Add(this.lbSmtpDeliveryNotificationOptions);
            this.Controls.Add(this.lbSmtpBccAddress);
            this.Controls.Add(this.lbSmtpFrom);
            this.Controls.Add(this.lbSmtpDisplayName);
            this.Controls.Add(this.tbSmtpBccAddress);
            this.Controls.Add(this.tbSmtpFromAddress);
            this.Controls.Add(this.tbSmtpFromDisplayName);
            this.Name = "MailSettingsMailMessagePanel";
            this.Size = new System.Drawing.Size(715, 100);
            this.ResumeLayout(false);
            this.PerformLayout();

            //ErrorProvider
            errorProvider = new ErrorProvider(components);
            errorProvider.ContainerControl = this;
            tbSmtpFromAddress.Validating += new System.ComponentModel.CancelEventHandler(this.tbSmtpFromAddress_Validating);
        }
        #endregion

    }
}
