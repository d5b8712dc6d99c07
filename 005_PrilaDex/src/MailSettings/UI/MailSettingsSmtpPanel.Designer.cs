namespace PrilaDex.MailSettings.UI
{
    partial class MailSettingsSmtpPanel
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cbSmtpEnableSsl = new System.Windows.Forms.CheckBox();
            this.lbTimeout = new System.Windows.Forms.Label();
            this.tbSmtpTimeout = new System.Windows.Forms.TextBox();
            this.lbSmtpPort = new System.Windows.Forms.Label();
            this.tbSmtpPort = new System.Windows.Forms.TextBox();
            this.lbSmtpHost = new System.Windows.Forms.Label();
            this.tbSmtpHost = new System.Windows.Forms.TextBox();
            this.lbSmtpPassword = new System.Windows.Forms.Label();
            this.tbSmtpPassword = new System.Windows.Forms.TextBox();
            this.lbSmtpUserName = new System.Windows.Forms.Label();
            this.tbSmtpLogin = new System.Windows.Forms.TextBox();
            this.ttMailSettings = new System.Windows.Forms.ToolTip(this.components);
            this.cbSmtpPasswordShow = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // cbSmtpEnableSsl
            // 
            this.cbSmtpEnableSsl.AutoSize = true;
            this.cbSmtpEnableSsl.Checked = true;
            this.cbSmtpEnableSsl.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbSmtpEnableSsl.Location = new System.Drawing.Point(539, 4);
            this.cbSmtpEnableSsl.Name = "cbSmtpEnableSsl";
            this.cbSmtpEnableSsl.Size = new System.Drawing.Size(71, 17);
            this.cbSmtpEnableSsl.TabIndex = 46;
            this.cbSmtpEnableSsl.Text = "SSL/TLS";
            this.cbSmtpEnableSsl.UseVisualStyleBackColor = true;
            this.cbSmtpEnableSsl.CheckStateChanged += new System.EventHandler(this.DataChange);
            this.cbSmtpEnableSsl.Enter += new System.EventHandler(this.mailSettingsControl_Enter);
            // 
            // lbTimeout
            // 
            this.lbTimeout.AutoSize = true;
            this.lbTimeout.Location = new System.Drawing.Point(615, 5);
            this.lbTimeout.Name = "lbTimeout";
            this.lbTimeout.Size = new System.Drawing.Size(48, 13);
            this.lbTimeout.TabIndex = 45;
            this.lbTimeout.Text = "Timeout:";
            this.lbTimeout.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // tbSmtpTimeout
            // 
            this.tbSmtpTimeout.Location = new System.Drawing.Point(666, 2);
            this.tbSmtpTimeout.Name = "tbSmtpTimeout";
            this.tbSmtpTimeout.Size = new System.Drawing.Size(34, 20);
            this.tbSmtpTimeout.TabIndex = 47;
            this.tbSmtpTimeout.Text = "5000";
            this.tbSmtpTimeout.TextChanged += new System.EventHandler(this.DataChange);
            this.tbSmtpTimeout.Enter += new System.EventHandler(this.mailSettingsControl_Enter);
            this.tbSmtpTimeout.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbSmtpTimeout_KeyPress);
            // 
            // lbSmtpPort
            // 
            this.lbSmtpPort.AutoSize = true;
            this.lbSmtpPort.Location = new System.Drawing.Point(447, 5);
            this.lbSmtpPort.Name = "lbSmtpPort";
            this.lbSmtpPort.Size = new System.Drawing.Size(29, 13);
            this.lbSmtpPort.TabIndex = 43;
            this.lbSmtpPort.Text = "Port:";
            this.lbSmtpPort.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // tbSmtpPort
            // 
            this.tbSmtpPort.Location = new System.Drawing.Point(480, 2);
            this.tbSmtpPort.Name = "tbSmtpPort";
            this.tbSmtpPort.Size = new System.Drawing.Size(48, 20);
            this.tbSmtpPort.TabIndex = 45;
            this.tbSmtpPort.Text = "587";
            this.tbSmtpPort.TextChanged += new System.EventHandler(this.DataChange);
            this.tbSmtpPort.Enter += new System.EventHandler(this.mailSettingsControl_Enter);
            this.tbSmtpPort.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbSmtpPort_KeyPress);
            // 
            // lbSmtpHost
            // 
            this.lbSmtpHost.AutoSize = true;
            this.lbSmtpHost.Location = new System.Drawing.Point(40, 5);
            this.lbSmtpHost.Name = "lbSmtpHost";
            this.lbSmtpHost.Size = new System.Drawing.Size(76, 13);
            this.lbSmtpHost.TabIndex = 41;
            this.lbSmtpHost.Text = "Serwer SMTP:";
            this.lbSmtpHost.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // tbSmtpHost
            // 
            this.tbSmtpHost.Location = new System.Drawing.Point(120, 2);
            this.tbSmtpHost.Name = "tbSmtpHost";
            this.tbSmtpHost.Size = new System.Drawing.Size(230, 20);
            this.tbSmtpHost.TabIndex = 42;
            this.tbSmtpHost.Text = "smtp.gmail.com";
            this.tbSmtpHost.TextChanged += new System.EventHandler(this.DataChange);
            this.tbSmtpHost.Enter += new System.EventHandler(this.mailSettingsControl_Enter);
            // 
            // lbSmtpPassword
            // 
            this.lbSmtpPassword.AutoSize = true;
            this.lbSmtpPassword.Location = new System.Drawing.Point(437, 30);
            this.lbSmtpPassword.Name = "lbSmtpPassword";
            this.lbSmtpPassword.Size = new System.Drawing.Size(39, 13);
            this.lbSmtpPassword.TabIndex = 39;
            this.lbSmtpPassword.Text = "Hasło:";
            this.lbSmtpPassword.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // tbSmtpPassword
            // 
            this.tbSmtpPassword.Location = new System.Drawing.Point(480, 27);
            this.tbSmtpPassword.Name = "tbSmtpPassword";
            this.tbSmtpPassword.PasswordChar = '*';
            this.tbSmtpPassword.Size = new System.Drawing.Size(220, 20);
            this.tbSmtpPassword.TabIndex = 44;
            this.tbSmtpPassword.TextChanged += new System.EventHandler(this.tbSmtpPassword_TextChanged);
            this.tbSmtpPassword.VisibleChanged += new System.EventHandler(this.tbSmtpPassword_VisibleChanged);
            this.tbSmtpPassword.Enter += new System.EventHandler(this.tbSmtpPassword_Enter);
            this.tbSmtpPassword.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbSmtpPassword_KeyDown);
            // 
            // lbSmtpUserName
            // 
            this.lbSmtpUserName.AutoSize = true;
            this.lbSmtpUserName.Location = new System.Drawing.Point(11, 30);
            this.lbSmtpUserName.Name = "lbSmtpUserName";
            this.lbSmtpUserName.Size = new System.Drawing.Size(105, 13);
            this.lbSmtpUserName.TabIndex = 37;
            this.lbSmtpUserName.Text = "Nazwa użytkownika:";
            this.lbSmtpUserName.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // tbSmtpLogin
            // 
            this.tbSmtpLogin.Location = new System.Drawing.Point(120, 27);
            this.tbSmtpLogin.Name = "tbSmtpLogin";
            this.tbSmtpLogin.Size = new System.Drawing.Size(230, 20);
            this.tbSmtpLogin.TabIndex = 43;
            this.tbSmtpLogin.TextChanged += new System.EventHandler(this.DataChange);
            this.tbSmtpLogin.Enter += new System.EventHandler(this.mailSettingsControl_Enter);
            // 
            // cbSmtpPasswordShow
            // 
            this.cbSmtpPasswordShow.AutoSize = true;
            this.cbSmtpPasswordShow.Location = new System.Drawing.Point(383, 29);
            this.cbSmtpPasswordShow.Name = "cbSmtpPasswordShow";
            this.cbSmtpPasswordShow.Size = new System.Drawing.Size(56, 17);
            this.cbSmtpPasswordShow.TabIndex = 56;
            this.cbSmtpPasswordShow.Text = "Pokaż";
            this.cbSmtpPasswordShow.UseVisualStyleBackColor = true;
            this.cbSmtpPasswordShow.CheckedChanged += new System.EventHandler(this.cbSmtpPasswordShow_CheckedChanged);
            // 
            // MailSettingsSmtpPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cbSmtpPasswordShow);
            this.Controls.Add(this.cbSmtpEnableSsl);
            this.Controls.Add(this.lbTimeout);
            this.Controls.Add(this.tbSmtpTimeout);
            this.Controls.Add(this.lbSmtpPort);
            this.Controls.Add(this.tbSmtpPort);
            this.Controls.Add(this.lbSmtpHost);
            this.Controls.Add(this.tbSmtpHost);
            this.Controls.Add(this.lbSmtpPassword);
            this.Controls.Add(this.tbSmtpPassword);
            this.Controls.Add(this.lbSmtpUserName);
            this.Controls.Add(this.tbSmtpLogin);
            this.Name = "MailSettingsSmtpPanel";
            this.Size = new System.Drawing.Size(712, 49);
            this.ResumeLayout(false);
            this.PerformLayout();

            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.errorProvider.ContainerControl = this;

            this.tbSmtpPassword.Validating += new System.ComponentModel.CancelEventHandler(this.tbSmtpPassword_Validating);
            this.tbSmtpLogin.Validating += new System.ComponentModel.CancelEventHandler(this.tbSmtpLogin_Validating);

        }

        #endregion
        private System.Windows.Forms.CheckBox cbSmtpEnableSsl;
        private System.Windows.Forms.Label lbTimeout;
        private System.Windows.Forms.TextBox tbSmtpTimeout;
        private System.Windows.Forms.Label lbSmtpPort;
        private System.Windows.Forms.TextBox tbSmtpPort;
        private System.Windows.Forms.Label lbSmtpHost;
        private System.Windows.Forms.TextBox tbSmtpHost;
        private System.Windows.Forms.Label lbSmtpPassword;
        private System.Windows.Forms.TextBox tbSmtpPassword;
        private System.Windows.Forms.Label lbSmtpUserName;
        private System.Windows.Forms.TextBox tbSmtpLogin;
        private System.Windows.Forms.ToolTip ttMailSettings;
        private System.Windows.Forms.CheckBox cbSmtpPasswordShow;
        private System.Windows.Forms.ErrorProvider errorProvider;
    }
}
