namespace PrilaDex.DocumentsSystem.UI.Controls
{
    partial class NewPurchaseDocControl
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lblKind = new System.Windows.Forms.Label();
            this.dtpIssueData = new PrilaDex.UI.Controls.NullableDateTimePicker();
            this.lblIssueData = new System.Windows.Forms.Label();
            this.dtpReceiveData = new System.Windows.Forms.DateTimePicker();
            this.lblReceiveData = new System.Windows.Forms.Label();
            this.cbxContractor = new PrilaDex.UI.Controls.ListedComboBox();
            this.lblContractor = new System.Windows.Forms.Label();
            this.chbAccept = new System.Windows.Forms.CheckBox();
            this.lblAccept = new System.Windows.Forms.Label();
            this.lblNumber = new System.Windows.Forms.Label();
            this.tbNumber = new System.Windows.Forms.TextBox();
            this.cmbKind = new System.Windows.Forms.ComboBox();
            this.lblEInvoice = new System.Windows.Forms.Label();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.rbEInvoice = new System.Windows.Forms.RadioButton();
            this.rbPaper = new System.Windows.Forms.RadioButton();
            this.errProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.lblNoLicenseMsg = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.lblKind, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.dtpIssueData, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.lblIssueData, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.dtpReceiveData, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.lblReceiveData, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.cbxContractor, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.lblContractor, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.chbAccept, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.lblAccept, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.lblNumber, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.tbNumber, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.cmbKind, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblEInvoice, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 1, 6);
            this.tableLayoutPanel1.Controls.Add(this.lblNoLicenseMsg, 1, 7);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 8;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(425, 215);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // lblKind
            // 
            this.lblKind.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblKind.AutoSize = true;
            this.lblKind.Location = new System.Drawing.Point(3, 32);
            this.lblKind.Margin = new System.Windows.Forms.Padding(3, 3, 48, 3);
            this.lblKind.Name = "lblKind";
            this.lblKind.Size = new System.Drawing.Size(43, 13);
            this.lblKind.TabIndex = 35;
            this.lblKind.Text = "Rodzaj:";
            // 
            // dtpIssueData
            // 
            this.dtpIssueData.Format = System.Windows.Forms.DateTimePickerFormat.Long;
            this.dtpIssueData.Location = new System.Drawing.Point(147, 55);
            this.dtpIssueData.Name = "dtpIssueData";
            this.dtpIssueData.NullValue = "(nieokreślona)";
            this.dtpIssueData.Size = new System.Drawing.Size(200, 20);
            this.dtpIssueData.TabIndex = 34;
            this.dtpIssueData.Value = new System.DateTime(2011, 5, 16, 10, 32, 44, 760);
            this.dtpIssueData.ValueChanged += new System.EventHandler(this.dtpIssueData_ValueChanged);
            // 
            // lblIssueData
            // 
            this.lblIssueData.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblIssueData.AutoSize = true;
            this.lblIssueData.Location = new System.Drawing.Point(3, 58);
            this.lblIssueData.Margin = new System.Windows.Forms.Padding(3, 3, 48, 3);
            this.lblIssueData.Name = "lblIssueData";
            this.lblIssueData.Size = new System.Drawing.Size(93, 13);
            this.lblIssueData.TabIndex = 33;
            this.lblIssueData.Text = "Data wystawienia:";
            // 
            // dtpReceiveData
            // 
            this.dtpReceiveData.Location = new System.Drawing.Point(147, 81);
            this.dtpReceiveData.Name = "dtpReceiveData";
            this.dtpReceiveData.Size = new System.Drawing.Size(200, 20);
            this.dtpReceiveData.TabIndex = 32;
            // 
            // lblReceiveData
            // 
            this.lblReceiveData.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblReceiveData.AutoSize = true;
            this.lblReceiveData.Location = new System.Drawing.Point(3, 84);
            this.lblReceiveData.Margin = new System.Windows.Forms.Padding(3, 3, 48, 3);
            this.lblReceiveData.Name = "lblReceiveData";
            this.lblReceiveData.Size = new System.Drawing.Size(83, 13);
            this.lblReceiveData.TabIndex = 30;
            this.lblReceiveData.Text = "Data odebrania:";
            // 
            // cbxContractor
            // 
            this.cbxContractor.Location = new System.Drawing.Point(144, 104);
            this.cbxContractor.Margin = new System.Windows.Forms.Padding(0);
            this.cbxContractor.Name = "cbxContractor";
            this.cbxContractor.SelectedElement = null;
            this.cbxContractor.Size = new System.Drawing.Size(221, 21);
            this.cbxContractor.TabIndex = 28;
            this.cbxContractor.SelectionChanged += new System.EventHandler(this.cbxContractor_SelectionChanged);
            // 
            // lblContractor
            // 
            this.lblContractor.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblContractor.AutoSize = true;
            this.lblContractor.Location = new System.Drawing.Point(3, 110);
            this.lblContractor.Margin = new System.Windows.Forms.Padding(3, 3, 48, 3);
            this.lblContractor.Name = "lblContractor";
            this.lblContractor.Size = new System.Drawing.Size(62, 13);
            this.lblContractor.TabIndex = 26;
            this.lblContractor.Text = "Kontrahent:";
            // 
            // chbAccept
            // 
            this.chbAccept.AutoSize = true;
            this.chbAccept.Location = new System.Drawing.Point(147, 133);
            this.chbAccept.Name = "chbAccept";
            this.chbAccept.Size = new System.Drawing.Size(15, 14);
            this.chbAccept.TabIndex = 24;
            this.chbAccept.UseVisualStyleBackColor = true;
            // 
            // lblAccept
            // 
            this.lblAccept.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblAccept.AutoSize = true;
            this.lblAccept.Location = new System.Drawing.Point(3, 136);
            this.lblAccept.Margin = new System.Windows.Forms.Padding(3, 3, 48, 3);
            this.lblAccept.Name = "lblAccept";
            this.lblAccept.Size = new System.Drawing.Size(64, 13);
            this.lblAccept.TabIndex = 22;
            this.lblAccept.Text = "Akceptacja:";
            // 
            // lblNumber
            // 
            this.lblNumber.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblNumber.AutoSize = true;
            this.lblNumber.Location = new System.Drawing.Point(3, 6);
            this.lblNumber.Margin = new System.Windows.Forms.Padding(3, 3, 48, 3);
            this.lblNumber.Name = "lblNumber";
            this.lblNumber.Size = new System.Drawing.Size(41, 13);
            this.lblNumber.TabIndex = 0;
            this.lblNumber.Text = "Numer:";
            // 
            // tbNumber
            // 
            this.tbNumber.Location = new System.Drawing.Point(147, 3);
            this.tbNumber.Name = "tbNumber";
            this.tbNumber.Size = new System.Drawing.Size(200, 20);
            this.tbNumber.TabIndex = 4;
            // 
            // cmbKind
            // 
            this.cmbKind.FormattingEnabled = true;
            this.cmbKind.Location = new System.Drawing.Point(147, 29);
            this.cmbKind.Name = "cmbKind";
            this.cmbKind.Size = new System.Drawing.Size(199, 21);
            this.cmbKind.TabIndex = 36;
            // 
            // lblEInvoice
            // 
            this.lblEInvoice.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblEInvoice.AutoSize = true;
            this.lblEInvoice.Location = new System.Drawing.Point(3, 162);
            this.lblEInvoice.Margin = new System.Windows.Forms.Padding(3, 3, 48, 3);
            this.lblEInvoice.Name = "lblEInvoice";
            this.lblEInvoice.Size = new System.Drawing.Size(72, 13);
            this.lblEInvoice.TabIndex = 37;
            this.lblEInvoice.Text = "Czy e-faktura:";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.rbEInvoice);
            this.flowLayoutPanel1.Controls.Add(this.rbPaper);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(147, 159);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(215, 20);
            this.flowLayoutPanel1.TabIndex = 40;
            // 
            // rbEInvoice
            // 
            this.rbEInvoice.AutoSize = true;
            this.rbEInvoice.Enabled = false;
            this.rbEInvoice.Location = new System.Drawing.Point(3, 3);
            this.rbEInvoice.Name = "rbEInvoice";
            this.rbEInvoice.Size = new System.Drawing.Size(67, 17);
            this.rbEInvoice.TabIndex = 39;
            this.rbEInvoice.TabStop = true;
            this.rbEInvoice.Text = "e-faktura";
            this.rbEInvoice.UseVisualStyleBackColor = true;
            // 
            // rbPaper
            // 
            this.rbPaper.AutoSize = true;
            this.rbPaper.Enabled = false;
            this.rbPaper.Location = new System.Drawing.Point(76, 3);
            this.rbPaper.Name = "rbPaper";
            this.rbPaper.Size = new System.Drawing.Size(123, 17);
            this.rbPaper.TabIndex = 38;
            this.rbPaper.TabStop = true;
            this.rbPaper.Text = "dokument papierowy";
            this.rbPaper.UseVisualStyleBackColor = true;
            // 
            // errProvider
            // 
            this.errProvider.ContainerControl = this;
            // 
            // lblNoLicenseMsg
            // 
            this.lblNoLicenseMsg.AutoSize = true;
            this.lblNoLicenseMsg.Enabled = false;
            this.lblNoLicenseMsg.Location = new System.Drawing.Point(147, 185);
            this.lblNoLicenseMsg.Margin = new System.Windows.Forms.Padding(3, 3, 48, 3);
            this.lblNoLicenseMsg.Name = "lblNoLicenseMsg";
            this.lblNoLicenseMsg.Size = new System.Drawing.Size(0, 13);
            this.lblNoLicenseMsg.TabIndex = 41;
            this.lblNoLicenseMsg.Visible = false;
            // 
            // NewPurchaseDocControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "NewPurchaseDocControl";
            this.Size = new System.Drawing.Size(425, 215);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errProvider)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ErrorProvider errProvider;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label lblKind;
        private PrilaDex.UI.Controls.NullableDateTimePicker dtpIssueData;
        private System.Windows.Forms.Label lblIssueData;
        private System.Windows.Forms.DateTimePicker dtpReceiveData;
        private System.Windows.Forms.Label lblReceiveData;
        private PrilaDex.UI.Controls.ListedComboBox cbxContractor;
        private System.Windows.Forms.Label lblContractor;
        private System.Windows.Forms.CheckBox chbAccept;
        private System.Windows.Forms.Label lblAccept;
        private System.Windows.Forms.Label lblNumber;
        private System.Windows.Forms.TextBox tbNumber;
        private System.Windows.Forms.ComboBox cmbKind;
        private System.Windows.Forms.Label lblEInvoice;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.RadioButton rbEInvoice;
        private System.Windows.Forms.RadioButton rbPaper;
        private System.Windows.Forms.Label lblNoLicenseMsg;
    }
}
