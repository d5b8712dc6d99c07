using PrilaDex.Resources;

namespace PrilaDex.MailSettings.UI
{
    partial class MailSettingsControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MailSettingsControl));
            this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this.pnlBackData = new System.Windows.Forms.Panel();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.tbSmtpInfo = new System.Windows.Forms.TextBox();
            this.plnMailSettingsScope = new System.Windows.Forms.Panel();
            this.btLoadConfigurationForScope = new System.Windows.Forms.Button();
            this.lbSmtpScopeConfiguration = new System.Windows.Forms.Label();
            this.cbSmtpScopeConfiguration = new System.Windows.Forms.ComboBox();
            this.pnlMailServiceType = new System.Windows.Forms.Panel();
            this.rbSmtp = new System.Windows.Forms.RadioButton();
            this.rbMapi = new System.Windows.Forms.RadioButton();
            this.pnlSmtp = new System.Windows.Forms.Panel();
            this.mailSettingsAttachmentsSettingsPanel = new PrilaDex.MailSettings.UI.MailSettingsAttachmentsSettingsPanel();
            this.btSmtpTestMail = new System.Windows.Forms.Button();
            this.mailSettingsSubjectAndBodyPanel = new PrilaDex.MailSettings.UI.MailSettingsSubjectAndBodyPanel();
            this.mailSettingsMailMessagePanel = new PrilaDex.MailSettings.UI.MailSettingsMailMessagePanel();
            this.mailSettingsSmtpPanel = new PrilaDex.MailSettings.UI.MailSettingsSmtpPanel();
            this.pnlAction = new System.Windows.Forms.Panel();
            this.pnlActionData = new System.Windows.Forms.Panel();
            this.tsActions = new System.Windows.Forms.ToolStrip();
            this.tsbSave = new System.Windows.Forms.ToolStripButton();
            this.tsbCancel = new System.Windows.Forms.ToolStripButton();
            this.pnlTitle = new System.Windows.Forms.Panel();
            this.lblTitle = new System.Windows.Forms.Label();
            this.ttMailSettings = new System.Windows.Forms.ToolTip(this.components);
            this.tlpMain.SuspendLayout();
            this.pnlBackData.SuspendLayout();
            this.pnlMain.SuspendLayout();
            this.plnMailSettingsScope.SuspendLayout();
            this.pnlMailServiceType.SuspendLayout();
            this.pnlSmtp.SuspendLayout();
            this.pnlAction.SuspendLayout();
            this.pnlActionData.SuspendLayout();
            this.tsActions.SuspendLayout();
            this.pnlTitle.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlpMain
            // 
            this.tlpMain.AutoSize = true;
            this.tlpMain.ColumnCount = 1;
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMain.Controls.Add(this.pnlBackData, 0, 2);
            this.tlpMain.Controls.Add(this.pnlAction, 0, 1);
            this.tlpMain.Controls.Add(this.pnlTitle, 0, 0);
            this.tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpMain.Location = new System.Drawing.Point(0, 0);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.RowCount = 3;
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMain.Size = new System.Drawing.Size(749, 741);
            this.tlpMain.TabIndex = 1;
            // 
            // pnlBackData
            // 
            this.pnlBackData.AutoScroll = true;
            this.pnlBackData.AutoSize = true;
            this.pnlBackData.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlBackData.Controls.Add(this.pnlMain);
            this.pnlBackData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBackData.Location = new System.Drawing.Point(0, 59);
            this.pnlBackData.Margin = new System.Windows.Forms.Padding(0);
            this.pnlBackData.Name = "pnlBackData";
            this.pnlBackData.Padding = new System.Windows.Forms.Padding(1);
            this.pnlBackData.Size = new System.Drawing.Size(749, 682);
            this.pnlBackData.TabIndex = 5;
            // 
            // pnlMain
            // 
            this.pnlMain.AutoScroll = true;
            this.pnlMain.AutoSize = true;
            this.pnlMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlMain.Controls.Add(this.tbSmtpInfo);
            this.pnlMain.Controls.Add(this.plnMailSettingsScope);
            this.pnlMain.Controls.Add(this.pnlMailServiceType);
            this.pnlMain.Controls.Add(this.pnlSmtp);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(1, 1);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Padding = new System.Windows.Forms.Padding(8);
            this.pnlMain.Size = new System.Drawing.Size(747, 680);
            this.pnlMain.TabIndex = 1;
            // 
            // tbSmtpInfo
            // 
            this.tbSmtpInfo.Location = new System.Drawing.Point(6, 4);
            this.tbSmtpInfo.Multiline = true;
            this.tbSmtpInfo.Name = "tbSmtpInfo";
            this.tbSmtpInfo.ReadOnly = true;
            this.tbSmtpInfo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbSmtpInfo.Size = new System.Drawing.Size(710, 93);
            this.tbSmtpInfo.TabIndex = 0;
            // 
            // plnMailSettingsScope
            // 
            this.plnMailSettingsScope.Controls.Add(this.btLoadConfigurationForScope);
            this.plnMailSettingsScope.Controls.Add(this.lbSmtpScopeConfiguration);
            this.plnMailSettingsScope.Controls.Add(this.cbSmtpScopeConfiguration);
            this.plnMailSettingsScope.Location = new System.Drawing.Point(5, 100);
            this.plnMailSettingsScope.Name = "plnMailSettingsScope";
            this.plnMailSettingsScope.Size = new System.Drawing.Size(718, 28);
            this.plnMailSettingsScope.TabIndex = 54;
            // 
            // btLoadConfigurationForScope
            // 
            this.btLoadConfigurationForScope.Location = new System.Drawing.Point(480, 1);
            this.btLoadConfigurationForScope.Name = "btLoadConfigurationForScope";
            this.btLoadConfigurationForScope.Size = new System.Drawing.Size(231, 23);
            this.btLoadConfigurationForScope.TabIndex = 4;
            this.btLoadConfigurationForScope.Text = "Wczytaj konfigurację dla wybranego zakresu";
            this.btLoadConfigurationForScope.UseVisualStyleBackColor = true;
            this.btLoadConfigurationForScope.Click += new System.EventHandler(this.btLoadConfigurationForScope_Click);
            this.btLoadConfigurationForScope.Enter += new System.EventHandler(this.mailSettingsControl_Enter);
            // 
            // lbSmtpScopeConfiguration
            // 
            this.lbSmtpScopeConfiguration.AutoSize = true;
            this.lbSmtpScopeConfiguration.Location = new System.Drawing.Point(17, 6);
            this.lbSmtpScopeConfiguration.Name = "lbSmtpScopeConfiguration";
            this.lbSmtpScopeConfiguration.Size = new System.Drawing.Size(100, 13);
            this.lbSmtpScopeConfiguration.TabIndex = 3;
            this.lbSmtpScopeConfiguration.Text = "Zakres konfiguracji:";
            // 
            // cbSmtpScopeConfiguration
            // 
            this.cbSmtpScopeConfiguration.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSmtpScopeConfiguration.FormattingEnabled = true;
            this.cbSmtpScopeConfiguration.Location = new System.Drawing.Point(121, 3);
            this.cbSmtpScopeConfiguration.Name = "cbSmtpScopeConfiguration";
            this.cbSmtpScopeConfiguration.Size = new System.Drawing.Size(228, 21);
            this.cbSmtpScopeConfiguration.TabIndex = 0;
            this.cbSmtpScopeConfiguration.TextChanged += new System.EventHandler(this.cbSmtpScopeConfiguration_TextChanged);
            this.cbSmtpScopeConfiguration.Enter += new System.EventHandler(this.mailSettingsControl_Enter);
            // 
            // pnlMailServiceType
            // 
            this.pnlMailServiceType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlMailServiceType.AutoSize = true;
            this.pnlMailServiceType.Controls.Add(this.rbSmtp);
            this.pnlMailServiceType.Controls.Add(this.rbMapi);
            this.pnlMailServiceType.Location = new System.Drawing.Point(5, 131);
            this.pnlMailServiceType.Name = "pnlMailServiceType";
            this.pnlMailServiceType.Size = new System.Drawing.Size(718, 29);
            this.pnlMailServiceType.TabIndex = 1;
            // 
            // rbSmtp
            // 
            this.rbSmtp.AutoSize = true;
            this.rbSmtp.Location = new System.Drawing.Point(75, 7);
            this.rbSmtp.Name = "rbSmtp";
            this.rbSmtp.Size = new System.Drawing.Size(55, 17);
            this.rbSmtp.TabIndex = 1;
            this.rbSmtp.TabStop = true;
            this.rbSmtp.Text = "SMTP";
            this.rbSmtp.UseVisualStyleBackColor = true;
            this.rbSmtp.CheckedChanged += new System.EventHandler(this.rbSmtp_CheckedChanged);
            this.rbSmtp.Enter += new System.EventHandler(this.mailSettingsControl_Enter);
            // 
            // rbMapi
            // 
            this.rbMapi.AutoSize = true;
            this.rbMapi.Checked = true;
            this.rbMapi.Location = new System.Drawing.Point(18, 7);
            this.rbMapi.Name = "rbMapi";
            this.rbMapi.Size = new System.Drawing.Size(51, 17);
            this.rbMapi.TabIndex = 0;
            this.rbMapi.TabStop = true;
            this.rbMapi.Text = "MAPI";
            this.rbMapi.UseVisualStyleBackColor = true;
            this.rbMapi.CheckedChanged += new System.EventHandler(this.rbMapi_CheckedChanged);
            this.rbMapi.Enter += new System.EventHandler(this.mailSettingsControl_Enter);
            // 
            // pnlSmtp
            // 
            this.pnlSmtp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlSmtp.Controls.Add(this.mailSettingsAttachmentsSettingsPanel);
            this.pnlSmtp.Controls.Add(this.btSmtpTestMail);
            this.pnlSmtp.Controls.Add(this.mailSettingsSubjectAndBodyPanel);
            this.pnlSmtp.Controls.Add(this.mailSettingsMailMessagePanel);
            this.pnlSmtp.Controls.Add(this.mailSettingsSmtpPanel);
            this.pnlSmtp.Location = new System.Drawing.Point(3, 163);
            this.pnlSmtp.Name = "pnlSmtp";
            this.pnlSmtp.Size = new System.Drawing.Size(718, 506);
            this.pnlSmtp.TabIndex = 0;
            this.pnlSmtp.Visible = false;
            // 
            // mailSettingsAttachmentsSettingsPanel
            // 
            this.mailSettingsAttachmentsSettingsPanel.Location = new System.Drawing.Point(6, 470);
            this.mailSettingsAttachmentsSettingsPanel.Name = "mailSettingsAttachmentsSettingsPanel";
            this.mailSettingsAttachmentsSettingsPanel.ParameterValues = ((System.Collections.Generic.Dictionary<string, string>)(resources.GetObject("mailSettingsAttachmentsSettingsPanel.ParameterValues")));
            this.mailSettingsAttachmentsSettingsPanel.Size = new System.Drawing.Size(714, 26);
            this.mailSettingsAttachmentsSettingsPanel.TabIndex = 63;
            // 
            // btSmtpTestMail
            // 
            this.btSmtpTestMail.Location = new System.Drawing.Point(482, 150);
            this.btSmtpTestMail.Name = "btSmtpTestMail";
            this.btSmtpTestMail.Size = new System.Drawing.Size(231, 22);
            this.btSmtpTestMail.TabIndex = 4;
            this.btSmtpTestMail.Text = "Testuj SMTP";
            this.btSmtpTestMail.UseVisualStyleBackColor = true;
            this.btSmtpTestMail.Click += new System.EventHandler(this.btSmtpTestMail_Click);
            // 
            // mailSettingsSubjectAndBodyPanel
            // 
            this.mailSettingsSubjectAndBodyPanel.ConfigEntryScope = null;
            this.mailSettingsSubjectAndBodyPanel.Location = new System.Drawing.Point(3, 200);
            this.mailSettingsSubjectAndBodyPanel.Name = "mailSettingsSubjectAndBodyPanel";
            this.mailSettingsSubjectAndBodyPanel.Size = new System.Drawing.Size(715, 266);
            this.mailSettingsSubjectAndBodyPanel.TabIndex = 62;
            // 
            // mailSettingsMailMessagePanel
            // 
            this.mailSettingsMailMessagePanel.Location = new System.Drawing.Point(3, 75);
            this.mailSettingsMailMessagePanel.Name = "mailSettingsMailMessagePanel";
            this.mailSettingsMailMessagePanel.Size = new System.Drawing.Size(715, 100);
            this.mailSettingsMailMessagePanel.TabIndex = 3;
            // 
            // mailSettingsSmtpPanel
            // 
            this.mailSettingsSmtpPanel.Location = new System.Drawing.Point(3, -2);
            this.mailSettingsSmtpPanel.Name = "mailSettingsSmtpPanel";
            this.mailSettingsSmtpPanel.Size = new System.Drawing.Size(715, 52);
            this.mailSettingsSmtpPanel.TabIndex = 2;
            // 
            // pnlAction
            // 
            this.pnlAction.Controls.Add(this.pnlActionData);
            this.pnlAction.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlAction.Location = new System.Drawing.Point(0, 27);
            this.pnlAction.Margin = new System.Windows.Forms.Padding(0);
            this.pnlAction.Name = "pnlAction";
            this.pnlAction.Padding = new System.Windows.Forms.Padding(1, 1, 1, 3);
            this.pnlAction.Size = new System.Drawing.Size(749, 32);
            this.pnlAction.TabIndex = 4;
            // 
            // pnlActionData
            // 
            this.pnlActionData.Controls.Add(this.tsActions);
            this.pnlActionData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlActionData.Location = new System.Drawing.Point(1, 1);
            this.pnlActionData.Name = "pnlActionData";
            this.pnlActionData.Padding = new System.Windows.Forms.Padding(1, 2, 1, 1);
            this.pnlActionData.Size = new System.Drawing.Size(747, 28);
            this.pnlActionData.TabIndex = 0;
            // 
            // tsActions
            // 
            this.tsActions.Dock = System.Windows.Forms.DockStyle.Left;
            this.tsActions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbSave,
            this.tsbCancel});
            this.tsActions.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.tsActions.Location = new System.Drawing.Point(1, 2);
            this.tsActions.Name = "tsActions";
            this.tsActions.Padding = new System.Windows.Forms.Padding(0);
            this.tsActions.Size = new System.Drawing.Size(102, 25);
            this.tsActions.TabIndex = 0;
            // 
            // tsbSave
            // 
            this.tsbSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSave.Name = "tsbSave";
            this.tsbSave.Size = new System.Drawing.Size(44, 22);
            this.tsbSave.Text = "Zapisz";
            this.tsbSave.Click += new System.EventHandler(this.tsbSave_Click);
            // 
            // tsbCancel
            // 
            this.tsbCancel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbCancel.Name = "tsbCancel";
            this.tsbCancel.Size = new System.Drawing.Size(47, 22);
            this.tsbCancel.Text = "Cancel";
            this.tsbCancel.Click += new System.EventHandler(this.tsbCancel_Click);
            // 
            // pnlTitle
            // 
            this.pnlTitle.BackColor = System.Drawing.Color.RosyBrown;
            this.pnlTitle.Controls.Add(this.lblTitle);
            this.pnlTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlTitle.Location = new System.Drawing.Point(0, 0);
            this.pnlTitle.Margin = new System.Windows.Forms.Padding(0);
            this.pnlTitle.Name = "pnlTitle";
            this.pnlTitle.Padding = new System.Windows.Forms.Padding(1, 1, 1, 0);
            this.pnlTitle.Size = new System.Drawing.Size(749, 27);
            this.pnlTitle.TabIndex = 3;
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = System.Drawing.Color.Gainsboro;
            this.lblTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblTitle.Location = new System.Drawing.Point(1, 1);
            this.lblTitle.Margin = new System.Windows.Forms.Padding(0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Padding = new System.Windows.Forms.Padding(12, 0, 0, 0);
            this.lblTitle.Size = new System.Drawing.Size(747, 26);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "Konfiguracja poczty";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // MailSettingsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.tlpMain);
            this.Name = "MailSettingsControl";
            this.Size = new System.Drawing.Size(749, 741);
            this.Load += new System.EventHandler(this.MailSettings_Load);
            this.tlpMain.ResumeLayout(false);
            this.tlpMain.PerformLayout();
            this.pnlBackData.ResumeLayout(false);
            this.pnlBackData.PerformLayout();
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            this.plnMailSettingsScope.ResumeLayout(false);
            this.plnMailSettingsScope.PerformLayout();
            this.pnlMailServiceType.ResumeLayout(false);
            this.pnlMailServiceType.PerformLayout();
            this.pnlSmtp.ResumeLayout(false);
            this.pnlAction.ResumeLayout(false);
            this.pnlActionData.ResumeLayout(false);
            this.pnlActionData.PerformLayout();
            this.tsActions.ResumeLayout(false);
            this.tsActions.PerformLayout();
            this.pnlTitle.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tlpMain;
        private System.Windows.Forms.Panel pnlTitle;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Panel pnlAction;
        private System.Windows.Forms.Panel pnlActionData;
        private System.Windows.Forms.ToolStrip tsActions;
        private System.Windows.Forms.ToolStripButton tsbSave;
        private System.Windows.Forms.ToolStripButton tsbCancel;
        private System.Windows.Forms.ToolTip ttMailSettings;
        private System.Windows.Forms.Panel pnlBackData;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.Panel pnlSmtp;
        private System.Windows.Forms.Panel pnlMailServiceType;
        private System.Windows.Forms.RadioButton rbSmtp;
        private System.Windows.Forms.RadioButton rbMapi;
        private MailSettingsSmtpPanel mailSettingsSmtpPanel;
        private MailSettingsMailMessagePanel mailSettingsMailMessagePanel;
        private MailSettingsSubjectAndBodyPanel mailSettingsSubjectAndBodyPanel;
        private MailSettingsAttachmentsSettingsPanel mailSettingsAttachmentsSettingsPanel;
        private System.Windows.Forms.Button btSmtpTestMail;
        private System.Windows.Forms.Panel plnMailSettingsScope;
        private System.Windows.Forms.Label lbSmtpScopeConfiguration;
        private System.Windows.Forms.ComboBox cbSmtpScopeConfiguration;
        private System.Windows.Forms.TextBox tbSmtpInfo;
        private System.Windows.Forms.Button btLoadConfigurationForScope;
    }
}
