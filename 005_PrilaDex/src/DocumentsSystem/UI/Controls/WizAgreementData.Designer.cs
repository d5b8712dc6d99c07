namespace PrilaDex.DocumentsSystem.UI.Controls
{
    partial class WizAgreementData
    {
        /// <summary> 
        /// Wymagana zmienna projektanta.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Wyczyść wszystkie używane zasoby.
        /// </summary>
        /// <param name="disposing">prawda, jeżeli zarządzane zasoby powinny zostać zlikwidowane; Fałsz w przeciwnym wypadku.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Kod generowany przez Projektanta składników

        /// <summary> 
        /// Metoda wymagana do obsługi projektanta — nie należy modyfikować 
        /// jej zawartości w edytorze kodu.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.grpMain = new System.Windows.Forms.GroupBox();
            this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this.lblCity = new System.Windows.Forms.Label();
            this.cbx_Stamp = new PrilaDex.UI.Controls.ListedComboBox();
            this.tbEmail = new System.Windows.Forms.TextBox();
            this.lblReceptionWay = new System.Windows.Forms.Label();
            this.tbCity = new System.Windows.Forms.TextBox();
            this.lblEmail = new System.Windows.Forms.Label();
            this.lblStamp = new System.Windows.Forms.Label();
            this.cbx_Contractor = new PrilaDex.UI.Controls.ListedComboBox();
            this.lblDocDate = new System.Windows.Forms.Label();
            this.dtDocDate = new System.Windows.Forms.DateTimePicker();
            this.dtStartDate = new System.Windows.Forms.DateTimePicker();
            this.lblContractor = new System.Windows.Forms.Label();
            this.lblStartDate = new System.Windows.Forms.Label();
            this.lblNumber = new System.Windows.Forms.Label();
            this.tbNumber = new System.Windows.Forms.TextBox();
            this.tbReceptionWay = new System.Windows.Forms.TextBox();
            this.errProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.grpMain.SuspendLayout();
            this.tlpMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // grpMain
            // 
            this.grpMain.Controls.Add(this.tlpMain);
            this.grpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpMain.Location = new System.Drawing.Point(0, 0);
            this.grpMain.Name = "grpMain";
            this.grpMain.Padding = new System.Windows.Forms.Padding(6);
            this.grpMain.Size = new System.Drawing.Size(500, 273);
            this.grpMain.TabIndex = 0;
            this.grpMain.TabStop = false;
            this.grpMain.Text = "grpMain";
            // 
            // tlpMain
            // 
            this.tlpMain.AutoSize = true;
            this.tlpMain.ColumnCount = 3;
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 79F));
            this.tlpMain.Controls.Add(this.lblCity, 0, 1);
            this.tlpMain.Controls.Add(this.cbx_Stamp, 1, 5);
            this.tlpMain.Controls.Add(this.tbEmail, 1, 6);
            this.tlpMain.Controls.Add(this.lblReceptionWay, 0, 7);
            this.tlpMain.Controls.Add(this.tbCity, 1, 1);
            this.tlpMain.Controls.Add(this.lblEmail, 0, 6);
            this.tlpMain.Controls.Add(this.lblStamp, 0, 5);
            this.tlpMain.Controls.Add(this.cbx_Contractor, 1, 3);
            this.tlpMain.Controls.Add(this.lblDocDate, 0, 2);
            this.tlpMain.Controls.Add(this.dtDocDate, 1, 2);
            this.tlpMain.Controls.Add(this.dtStartDate, 1, 4);
            this.tlpMain.Controls.Add(this.lblContractor, 0, 3);
            this.tlpMain.Controls.Add(this.lblStartDate, 0, 4);
            this.tlpMain.Controls.Add(this.lblNumber, 0, 0);
            this.tlpMain.Controls.Add(this.tbNumber, 1, 0);
            this.tlpMain.Controls.Add(this.tbReceptionWay, 1, 8);
            this.tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpMain.Location = new System.Drawing.Point(6, 19);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.RowCount = 10;
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMain.Size = new System.Drawing.Size(488, 248);
            this.tlpMain.TabIndex = 17;
            // 
            // lblCity
            // 
            this.lblCity.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblCity.AutoSize = true;
            this.lblCity.Location = new System.Drawing.Point(3, 32);
            this.lblCity.Name = "lblCity";
            this.lblCity.Size = new System.Drawing.Size(34, 13);
            this.lblCity.TabIndex = 1;
            this.lblCity.Text = "lblCity";
            // 
            // cbx_Stamp
            // 
            this.cbx_Stamp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.cbx_Stamp.Location = new System.Drawing.Point(72, 125);
            this.cbx_Stamp.Margin = new System.Windows.Forms.Padding(0);
            this.cbx_Stamp.Name = "cbx_Stamp";
            this.cbx_Stamp.SelectedElement = null;
            this.cbx_Stamp.Size = new System.Drawing.Size(337, 21);
            this.cbx_Stamp.TabIndex = 5;
            // 
            // tbEmail
            // 
            this.tbEmail.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tbEmail.Location = new System.Drawing.Point(75, 149);
            this.tbEmail.MaxLength = 100;
            this.tbEmail.Name = "tbEmail";
            this.tbEmail.Size = new System.Drawing.Size(331, 20);
            this.tbEmail.TabIndex = 6;
            // 
            // lblReceptionWay
            // 
            this.lblReceptionWay.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblReceptionWay.AutoSize = true;
            this.tlpMain.SetColumnSpan(this.lblReceptionWay, 2);
            this.lblReceptionWay.Location = new System.Drawing.Point(3, 172);
            this.lblReceptionWay.Name = "lblReceptionWay";
            this.lblReceptionWay.Size = new System.Drawing.Size(88, 13);
            this.lblReceptionWay.TabIndex = 9;
            this.lblReceptionWay.Text = "lblReceptionWay";
            this.lblReceptionWay.Visible = false;
            // 
            // tbCity
            // 
            this.tbCity.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tbCity.Location = new System.Drawing.Point(75, 29);
            this.tbCity.MaxLength = 40;
            this.tbCity.Name = "tbCity";
            this.tbCity.Size = new System.Drawing.Size(331, 20);
            this.tbCity.TabIndex = 1;
            // 
            // lblEmail
            // 
            this.lblEmail.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblEmail.AutoSize = true;
            this.lblEmail.Location = new System.Drawing.Point(3, 152);
            this.lblEmail.Name = "lblEmail";
            this.lblEmail.Size = new System.Drawing.Size(42, 13);
            this.lblEmail.TabIndex = 3;
            this.lblEmail.Text = "lblEmail";
            // 
            // lblStamp
            // 
            this.lblStamp.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblStamp.AutoSize = true;
            this.lblStamp.Location = new System.Drawing.Point(3, 129);
            this.lblStamp.Name = "lblStamp";
            this.lblStamp.Size = new System.Drawing.Size(47, 13);
            this.lblStamp.TabIndex = 13;
            this.lblStamp.Text = "lblStamp";
            // 
            // cbx_Contractor
            // 
            this.cbx_Contractor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.cbx_Contractor.Location = new System.Drawing.Point(72, 78);
            this.cbx_Contractor.Margin = new System.Windows.Forms.Padding(0);
            this.cbx_Contractor.Name = "cbx_Contractor";
            this.cbx_Contractor.SelectedElement = null;
            this.cbx_Contractor.Size = new System.Drawing.Size(337, 21);
            this.cbx_Contractor.TabIndex = 3;
            // 
            // lblDocDate
            // 
            this.lblDocDate.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblDocDate.AutoSize = true;
            this.lblDocDate.Location = new System.Drawing.Point(3, 58);
            this.lblDocDate.Name = "lblDocDate";
            this.lblDocDate.Size = new System.Drawing.Size(60, 13);
            this.lblDocDate.TabIndex = 4;
            this.lblDocDate.Text = "lblDocDate";
            // 
            // dtDocDate
            // 
            this.dtDocDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.dtDocDate.Location = new System.Drawing.Point(75, 55);
            this.dtDocDate.Name = "dtDocDate";
            this.dtDocDate.Size = new System.Drawing.Size(331, 20);
            this.dtDocDate.TabIndex = 2;
            // 
            // dtStartDate
            // 
            this.dtStartDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.dtStartDate.Location = new System.Drawing.Point(75, 102);
            this.dtStartDate.Name = "dtStartDate";
            this.dtStartDate.Size = new System.Drawing.Size(331, 20);
            this.dtStartDate.TabIndex = 4;
            // 
            // lblContractor
            // 
            this.lblContractor.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblContractor.AutoSize = true;
            this.lblContractor.Location = new System.Drawing.Point(3, 82);
            this.lblContractor.Name = "lblContractor";
            this.lblContractor.Size = new System.Drawing.Size(66, 13);
            this.lblContractor.TabIndex = 11;
            this.lblContractor.Text = "lblContractor";
            // 
            // lblStartDate
            // 
            this.lblStartDate.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblStartDate.AutoSize = true;
            this.lblStartDate.Location = new System.Drawing.Point(3, 105);
            this.lblStartDate.Name = "lblStartDate";
            this.lblStartDate.Size = new System.Drawing.Size(62, 13);
            this.lblStartDate.TabIndex = 6;
            this.lblStartDate.Text = "lblStartDate";
            // 
            // lblNumber
            // 
            this.lblNumber.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblNumber.AutoSize = true;
            this.lblNumber.Location = new System.Drawing.Point(3, 6);
            this.lblNumber.Name = "lblNumber";
            this.lblNumber.Size = new System.Drawing.Size(54, 13);
            this.lblNumber.TabIndex = 17;
            this.lblNumber.Text = "lblNumber";
            // 
            // tbNumber
            // 
            this.tbNumber.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tbNumber.Location = new System.Drawing.Point(75, 3);
            this.tbNumber.MaxLength = 200;
            this.tbNumber.Name = "tbNumber";
            this.tbNumber.Size = new System.Drawing.Size(331, 20);
            this.tbNumber.TabIndex = 0;
            // 
            // tbReceptionWay
            // 
            this.tbReceptionWay.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tbReceptionWay.Location = new System.Drawing.Point(75, 188);
            this.tbReceptionWay.Name = "tbReceptionWay";
            this.tbReceptionWay.Size = new System.Drawing.Size(331, 20);
            this.tbReceptionWay.TabIndex = 7;
            this.tbReceptionWay.Visible = false;
            // 
            // errProvider
            // 
            this.errProvider.ContainerControl = this;
            // 
            // WizAgreementData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpMain);
            this.Name = "WizAgreementData";
            this.Size = new System.Drawing.Size(500, 273);
            this.grpMain.ResumeLayout(false);
            this.grpMain.PerformLayout();
            this.tlpMain.ResumeLayout(false);
            this.tlpMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errProvider)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox grpMain;
        private System.Windows.Forms.Label lblCity;
        private System.Windows.Forms.TextBox tbCity;
        private System.Windows.Forms.Label lblEmail;
        private System.Windows.Forms.TextBox tbEmail;
        private System.Windows.Forms.DateTimePicker dtStartDate;
        private System.Windows.Forms.Label lblStartDate;
        private System.Windows.Forms.DateTimePicker dtDocDate;
        private System.Windows.Forms.Label lblDocDate;
        private System.Windows.Forms.TextBox tbReceptionWay;
        private System.Windows.Forms.Label lblReceptionWay;
        private System.Windows.Forms.Label lblContractor;
        private System.Windows.Forms.Label lblStamp;
        private PrilaDex.UI.Controls.ListedComboBox cbx_Contractor;
        private PrilaDex.UI.Controls.ListedComboBox cbx_Stamp;
        private System.Windows.Forms.ErrorProvider errProvider;
        private System.Windows.Forms.TableLayoutPanel tlpMain;
        private System.Windows.Forms.Label lblNumber;
        private System.Windows.Forms.TextBox tbNumber;
    }
}
