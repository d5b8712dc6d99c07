namespace PrilaDex.DocumentsSystem.UI.Plugins.Controls
{
    partial class WizardPoohService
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
            this.errProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.radioGroup1 = new DevExpress.XtraEditors.RadioGroup();
            this.rbUsePooh = new System.Windows.Forms.RadioButton();
            this.rbNotUsePooh = new System.Windows.Forms.RadioButton();
            this.btnRegisterInSMF = new System.Windows.Forms.Button();
            this.gbPoohCredentials = new System.Windows.Forms.GroupBox();
            this.lblImage = new System.Windows.Forms.Label();
            this.cbOneAccountForAl = new System.Windows.Forms.CheckBox();
            this.lbPoohPassword = new System.Windows.Forms.Label();
            this.tbPassword = new System.Windows.Forms.TextBox();
            this.lbPoohLogin = new System.Windows.Forms.Label();
            this.tbLogin = new System.Windows.Forms.TextBox();
            this.lblInfo = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.errProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroup1.Properties)).BeginInit();
            this.gbPoohCredentials.SuspendLayout();
            this.SuspendLayout();
            // 
            // errProvider
            // 
            this.errProvider.ContainerControl = this;
            // 
            // radioGroup1
            // 
            this.radioGroup1.Location = new System.Drawing.Point(1, -8);
            this.radioGroup1.Name = "radioGroup1";
            this.radioGroup1.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.radioGroup1.Properties.Appearance.Options.UseBackColor = true;
            this.radioGroup1.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroup1.Size = new System.Drawing.Size(480, 176);
            this.radioGroup1.TabIndex = 14;
            // 
            // rbUsePooh
            // 
            this.rbUsePooh.AutoSize = true;
            this.rbUsePooh.BackColor = System.Drawing.Color.Transparent;
            this.rbUsePooh.Location = new System.Drawing.Point(3, -2);
            this.rbUsePooh.Name = "rbUsePooh";
            this.rbUsePooh.Size = new System.Drawing.Size(184, 17);
            this.rbUsePooh.TabIndex = 15;
            this.rbUsePooh.Text = "Używam serwisu \"Między firmami\"";
            this.rbUsePooh.UseVisualStyleBackColor = false;
            this.rbUsePooh.CheckedChanged += new System.EventHandler(this.rbUsePooh_CheckedChanged);
            // 
            // rbNotUsePooh
            // 
            this.rbNotUsePooh.AutoSize = true;
            this.rbNotUsePooh.BackColor = System.Drawing.Color.Transparent;
            this.rbNotUsePooh.Checked = true;
            this.rbNotUsePooh.Location = new System.Drawing.Point(5, 140);
            this.rbNotUsePooh.Name = "rbNotUsePooh";
            this.rbNotUsePooh.Size = new System.Drawing.Size(218, 17);
            this.rbNotUsePooh.TabIndex = 16;
            this.rbNotUsePooh.TabStop = true;
            this.rbNotUsePooh.Text = "Nie korzystam z serwisu \"Między firmami\"";
            this.rbNotUsePooh.UseVisualStyleBackColor = false;
            this.rbNotUsePooh.CheckedChanged += new System.EventHandler(this.rbNotUsePooh_CheckedChanged);
            // 
            // btnRegisterInSMF
            // 
            this.btnRegisterInSMF.Image = DisplayResource.SMF_button;
            this.btnRegisterInSMF.Location = new System.Drawing.Point(5, 203);
            this.btnRegisterInSMF.Name = "btnRegisterInSMF";
            this.btnRegisterInSMF.Size = new System.Drawing.Size(152, 58);
            this.btnRegisterInSMF.TabIndex = 22;
            this.btnRegisterInSMF.UseVisualStyleBackColor = true;
            this.btnRegisterInSMF.Click += new System.EventHandler(this.btnRegisterInSMF_Click);
            // 
            // gbPoohCredentials
            // 
            this.gbPoohCredentials.Controls.Add(this.lblImage);
            this.gbPoohCredentials.Controls.Add(this.cbOneAccountForAl);
            this.gbPoohCredentials.Controls.Add(this.lbPoohPassword);
            this.gbPoohCredentials.Controls.Add(this.tbPassword);
            this.gbPoohCredentials.Controls.Add(this.lbPoohLogin);
            this.gbPoohCredentials.Controls.Add(this.tbLogin);
            this.gbPoohCredentials.Location = new System.Drawing.Point(3, 21);
            this.gbPoohCredentials.Name = "gbPoohCredentials";
            this.gbPoohCredentials.Size = new System.Drawing.Size(455, 111);
            this.gbPoohCredentials.TabIndex = 23;
            this.gbPoohCredentials.TabStop = false;
            this.gbPoohCredentials.Text = "Parametry logowania";
            // 
            // lblImage
            // 
            this.lblImage.Image = DisplayResource.information;
            this.lblImage.Location = new System.Drawing.Point(234, 19);
            this.lblImage.Name = "lblImage";
            this.lblImage.Size = new System.Drawing.Size(16, 23);
            this.lblImage.TabIndex = 9;
            // 
            // cbOneAccountForAl
            // 
            this.cbOneAccountForAl.AutoSize = true;
            this.cbOneAccountForAl.Enabled = false;
            this.cbOneAccountForAl.Location = new System.Drawing.Point(6, 19);
            this.cbOneAccountForAl.Name = "cbOneAccountForAl";
            this.cbOneAccountForAl.Padding = new System.Windows.Forms.Padding(8);
            this.cbOneAccountForAl.Size = new System.Drawing.Size(242, 33);
            this.cbOneAccountForAl.TabIndex = 4;
            this.cbOneAccountForAl.Text = "Jedno konto dla wszystkich użytkowników";
            this.cbOneAccountForAl.UseVisualStyleBackColor = true;
            // 
            // lbPoohPassword
            // 
            this.lbPoohPassword.AutoSize = true;
            this.lbPoohPassword.Location = new System.Drawing.Point(6, 82);
            this.lbPoohPassword.Name = "lbPoohPassword";
            this.lbPoohPassword.Size = new System.Drawing.Size(39, 13);
            this.lbPoohPassword.TabIndex = 7;
            this.lbPoohPassword.Text = "Hasło:";
            // 
            // tbPassword
            // 
            this.tbPassword.Location = new System.Drawing.Point(48, 79);
            this.tbPassword.Name = "tbPassword";
            this.tbPassword.PasswordChar = '*';
            this.tbPassword.ReadOnly = true;
            this.tbPassword.Size = new System.Drawing.Size(229, 20);
            this.tbPassword.TabIndex = 8;
            // 
            // lbPoohLogin
            // 
            this.lbPoohLogin.AutoSize = true;
            this.lbPoohLogin.Location = new System.Drawing.Point(6, 56);
            this.lbPoohLogin.Name = "lbPoohLogin";
            this.lbPoohLogin.Size = new System.Drawing.Size(36, 13);
            this.lbPoohLogin.TabIndex = 5;
            this.lbPoohLogin.Text = "Login:";
            // 
            // tbLogin
            // 
            this.tbLogin.Location = new System.Drawing.Point(48, 53);
            this.tbLogin.Name = "tbLogin";
            this.tbLogin.ReadOnly = true;
            this.tbLogin.Size = new System.Drawing.Size(229, 20);
            this.tbLogin.TabIndex = 6;
            // 
            // lblInfo
            // 
            this.lblInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblInfo.Location = new System.Drawing.Point(4, 171);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(435, 29);
            this.lblInfo.TabIndex = 24;
            this.lblInfo.Text = "Jeżeli nie posiadasz konta w serwisie \"Między firmami\" możesz je założyć klikając w link poniżej:";
            // 
            // WizardPoohService
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.gbPoohCredentials);
            this.Controls.Add(this.btnRegisterInSMF);
            this.Controls.Add(this.rbNotUsePooh);
            this.Controls.Add(this.rbUsePooh);
            this.Controls.Add(this.radioGroup1);
            this.Name = "WizardPoohService";
            this.Size = new System.Drawing.Size(524, 290);
            ((System.ComponentModel.ISupportInitialize)(this.errProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroup1.Properties)).EndInit();
            this.gbPoohCredentials.ResumeLayout(false);
            this.gbPoohCredentials.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ErrorProvider errProvider;
        private System.Windows.Forms.RadioButton rbNotUsePooh;
        private System.Windows.Forms.RadioButton rbUsePooh;
        private DevExpress.XtraEditors.RadioGroup radioGroup1;
        private System.Windows.Forms.Button btnRegisterInSMF;
        private System.Windows.Forms.GroupBox gbPoohCredentials;
        private System.Windows.Forms.CheckBox cbOneAccountForAl;
        private System.Windows.Forms.Label lbPoohPassword;
        private System.Windows.Forms.TextBox tbPassword;
        private System.Windows.Forms.Label lbPoohLogin;
        private System.Windows.Forms.TextBox tbLogin;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.Label lblImage;
    }
}
