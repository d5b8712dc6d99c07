namespace PrilaDex.Sign.UI.Controls
{
    partial class SignDetails
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.dtPicValidTo = new System.Windows.Forms.DateTimePicker();
            this.lblValidTo = new System.Windows.Forms.Label();
            this.dtPicValidFrom = new System.Windows.Forms.DateTimePicker();
            this.lblValidFrom = new System.Windows.Forms.Label();
            this.chkActive = new System.Windows.Forms.CheckBox();
            this.chkDefault = new System.Windows.Forms.CheckBox();
            this.tbFingerPrint = new System.Windows.Forms.TextBox();
            this.lblFingerPrint = new System.Windows.Forms.Label();
            this.tbEmail = new System.Windows.Forms.TextBox();
            this.lblEmail = new System.Windows.Forms.Label();
            this.tbName = new System.Windows.Forms.TextBox();
            this.lblName = new System.Windows.Forms.Label();
            this.tbOwner = new System.Windows.Forms.TextBox();
            this.lblOwner = new System.Windows.Forms.Label();
            this.lblActive = new System.Windows.Forms.Label();
            this.lblDefault = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // dtPicValidTo
            // 
            this.dtPicValidTo.Location = new System.Drawing.Point(359, 81);
            this.dtPicValidTo.Name = "dtPicValidTo";
            this.dtPicValidTo.Size = new System.Drawing.Size(137, 20);
            this.dtPicValidTo.TabIndex = 4;
            // 
            // lblValidTo
            // 
            this.lblValidTo.AutoSize = true;
            this.lblValidTo.Location = new System.Drawing.Point(276, 85);
            this.lblValidTo.Name = "lblValidTo";
            this.lblValidTo.Size = new System.Drawing.Size(53, 13);
            this.lblValidTo.TabIndex = 32;
            this.lblValidTo.Text = "lblValidTo";
            // 
            // dtPicValidFrom
            // 
            this.dtPicValidFrom.Location = new System.Drawing.Point(87, 81);
            this.dtPicValidFrom.Name = "dtPicValidFrom";
            this.dtPicValidFrom.Size = new System.Drawing.Size(137, 20);
            this.dtPicValidFrom.TabIndex = 3;
            // 
            // lblValidFrom
            // 
            this.lblValidFrom.AutoSize = true;
            this.lblValidFrom.Location = new System.Drawing.Point(4, 85);
            this.lblValidFrom.Name = "lblValidFrom";
            this.lblValidFrom.Size = new System.Drawing.Size(63, 13);
            this.lblValidFrom.TabIndex = 30;
            this.lblValidFrom.Text = "lblValidFrom";
            // 
            // chkActive
            // 
            this.chkActive.Location = new System.Drawing.Point(87, 107);
            this.chkActive.Name = "chkActive";
            this.chkActive.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkActive.Size = new System.Drawing.Size(17, 18);
            this.chkActive.TabIndex = 5;
            this.chkActive.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkActive.UseVisualStyleBackColor = true;
            // 
            // chkDefault
            // 
            this.chkDefault.Location = new System.Drawing.Point(87, 129);
            this.chkDefault.Name = "chkDefault";
            this.chkDefault.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkDefault.Size = new System.Drawing.Size(17, 18);
            this.chkDefault.TabIndex = 6;
            this.chkDefault.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkDefault.UseVisualStyleBackColor = true;
            // 
            // tbFingerPrint
            // 
            this.tbFingerPrint.Location = new System.Drawing.Point(87, 154);
            this.tbFingerPrint.Name = "tbFingerPrint";
            this.tbFingerPrint.Size = new System.Drawing.Size(409, 20);
            this.tbFingerPrint.TabIndex = 7;
            // 
            // lblFingerPrint
            // 
            this.lblFingerPrint.AutoSize = true;
            this.lblFingerPrint.Location = new System.Drawing.Point(4, 157);
            this.lblFingerPrint.Name = "lblFingerPrint";
            this.lblFingerPrint.Size = new System.Drawing.Size(67, 13);
            this.lblFingerPrint.TabIndex = 24;
            this.lblFingerPrint.Text = "lblFingerPrint";
            // 
            // tbEmail
            // 
            this.tbEmail.Location = new System.Drawing.Point(87, 55);
            this.tbEmail.Name = "tbEmail";
            this.tbEmail.Size = new System.Drawing.Size(409, 20);
            this.tbEmail.TabIndex = 2;
            // 
            // lblEmail
            // 
            this.lblEmail.AutoSize = true;
            this.lblEmail.Location = new System.Drawing.Point(4, 58);
            this.lblEmail.Name = "lblEmail";
            this.lblEmail.Size = new System.Drawing.Size(42, 13);
            this.lblEmail.TabIndex = 22;
            this.lblEmail.Text = "lblEmail";
            // 
            // tbName
            // 
            this.tbName.Location = new System.Drawing.Point(87, 3);
            this.tbName.Name = "tbName";
            this.tbName.Size = new System.Drawing.Size(409, 20);
            this.tbName.TabIndex = 0;
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(4, 6);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(45, 13);
            this.lblName.TabIndex = 20;
            this.lblName.Text = "lblName";
            // 
            // tbOwner
            // 
            this.tbOwner.Location = new System.Drawing.Point(87, 29);
            this.tbOwner.Name = "tbOwner";
            this.tbOwner.Size = new System.Drawing.Size(409, 20);
            this.tbOwner.TabIndex = 1;
            // 
            // lblOwner
            // 
            this.lblOwner.AutoSize = true;
            this.lblOwner.Location = new System.Drawing.Point(4, 32);
            this.lblOwner.Name = "lblOwner";
            this.lblOwner.Size = new System.Drawing.Size(48, 13);
            this.lblOwner.TabIndex = 34;
            this.lblOwner.Text = "lblOwner";
            // 
            // lblActive
            // 
            this.lblActive.AutoSize = true;
            this.lblActive.Location = new System.Drawing.Point(4, 108);
            this.lblActive.Name = "lblActive";
            this.lblActive.Size = new System.Drawing.Size(47, 13);
            this.lblActive.TabIndex = 35;
            this.lblActive.Text = "lblActive";
            // 
            // lblDefault
            // 
            this.lblDefault.AutoSize = true;
            this.lblDefault.Location = new System.Drawing.Point(4, 131);
            this.lblDefault.Name = "lblDefault";
            this.lblDefault.Size = new System.Drawing.Size(51, 13);
            this.lblDefault.TabIndex = 36;
            this.lblDefault.Text = "lblDefault";
            // 
            // SignDetails
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblDefault);
            this.Controls.Add(this.lblActive);
            this.Controls.Add(this.tbOwner);
            this.Controls.Add(this.lblOwner);
            this.Controls.Add(this.dtPicValidTo);
            this.Controls.Add(this.lblValidTo);
            this.Controls.Add(this.dtPicValidFrom);
            this.Controls.Add(this.lblValidFrom);
            this.Controls.Add(this.chkActive);
            this.Controls.Add(this.chkDefault);
            this.Controls.Add(this.tbFingerPrint);
            this.Controls.Add(this.lblFingerPrint);
            this.Controls.Add(this.tbEmail);
            this.Controls.Add(this.lblEmail);
            this.Controls.Add(this.tbName);
            this.Controls.Add(this.lblName);
            this.MinimumSize = new System.Drawing.Size(500, 180);
            this.Name = "SignDetails";
            this.Size = new System.Drawing.Size(503, 183);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.DateTimePicker dtPicValidTo;
        private System.Windows.Forms.Label lblValidTo;
        private System.Windows.Forms.DateTimePicker dtPicValidFrom;
        private System.Windows.Forms.Label lblValidFrom;
        private System.Windows.Forms.CheckBox chkActive;
        private System.Windows.Forms.CheckBox chkDefault;
        private System.Windows.Forms.TextBox tbFingerPrint;
        private System.Windows.Forms.Label lblFingerPrint;
        private System.Windows.Forms.TextBox tbEmail;
        private System.Windows.Forms.Label lblEmail;
        private System.Windows.Forms.TextBox tbName;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.TextBox tbOwner;
        private System.Windows.Forms.Label lblOwner;
        private System.Windows.Forms.Label lblActive;
        private System.Windows.Forms.Label lblDefault;
    }
}
