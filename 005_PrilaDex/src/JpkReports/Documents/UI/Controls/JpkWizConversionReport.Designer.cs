namespace PrilaDex.JpkReports.Documents.UI.Controls
{
    partial class JpkWizConversionReport
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.grpReport = new System.Windows.Forms.GroupBox();
            this.lblImportedErrorNo = new System.Windows.Forms.Label();
            this.lblImportedOKNo = new System.Windows.Forms.Label();
            this.lblImportedNo = new System.Windows.Forms.Label();
            this.lblStaticImportedError = new System.Windows.Forms.Label();
            this.lblStaticImportedOK = new System.Windows.Forms.Label();
            this.lblStaticImported = new System.Windows.Forms.Label();
            this.btnShowDetail = new System.Windows.Forms.Button();
            this.grpReport.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpReport
            // 
            this.grpReport.Controls.Add(this.lblImportedErrorNo);
            this.grpReport.Controls.Add(this.lblImportedOKNo);
            this.grpReport.Controls.Add(this.lblImportedNo);
            this.grpReport.Controls.Add(this.lblStaticImportedError);
            this.grpReport.Controls.Add(this.lblStaticImportedOK);
            this.grpReport.Controls.Add(this.lblStaticImported);
            this.grpReport.Location = new System.Drawing.Point(4, 4);
            this.grpReport.Name = "grpReport";
            this.grpReport.Size = new System.Drawing.Size(596, 121);
            this.grpReport.TabIndex = 0;
            this.grpReport.TabStop = false;
            this.grpReport.Text = "Raport konwersji raportów JPK";
            // 
            // lblImportedErrorNo
            // 
            this.lblImportedErrorNo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblImportedErrorNo.Location = new System.Drawing.Point(312, 88);
            this.lblImportedErrorNo.Name = "lblImportedErrorNo";
            this.lblImportedErrorNo.Size = new System.Drawing.Size(78, 13);
            this.lblImportedErrorNo.TabIndex = 7;
            this.lblImportedErrorNo.Text = "0";
            this.lblImportedErrorNo.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblImportedOKNo
            // 
            this.lblImportedOKNo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblImportedOKNo.Location = new System.Drawing.Point(312, 60);
            this.lblImportedOKNo.Name = "lblImportedOKNo";
            this.lblImportedOKNo.Size = new System.Drawing.Size(78, 13);
            this.lblImportedOKNo.TabIndex = 5;
            this.lblImportedOKNo.Text = "0";
            this.lblImportedOKNo.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblImportedNo
            // 
            this.lblImportedNo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblImportedNo.Location = new System.Drawing.Point(312, 32);
            this.lblImportedNo.Name = "lblImportedNo";
            this.lblImportedNo.Size = new System.Drawing.Size(78, 13);
            this.lblImportedNo.TabIndex = 4;
            this.lblImportedNo.Text = "0";
            this.lblImportedNo.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblStaticImportedError
            // 
            this.lblStaticImportedError.AutoSize = true;
            this.lblStaticImportedError.Location = new System.Drawing.Point(75, 88);
            this.lblStaticImportedError.Name = "lblStaticImportedError";
            this.lblStaticImportedError.Size = new System.Drawing.Size(219, 13);
            this.lblStaticImportedError.TabIndex = 2;
            this.lblStaticImportedError.Text = "Liczba raportów JPK niezaimportowanych - błąd:";
            // 
            // lblStaticImportedOK
            // 
            this.lblStaticImportedOK.AutoSize = true;
            this.lblStaticImportedOK.Location = new System.Drawing.Point(75, 60);
            this.lblStaticImportedOK.Name = "lblStaticImportedOK";
            this.lblStaticImportedOK.Size = new System.Drawing.Size(226, 13);
            this.lblStaticImportedOK.TabIndex = 1;
            this.lblStaticImportedOK.Text = "Liczba raportów JPK zaimportowanych poprawnie:";
            // 
            // lblStaticImported
            // 
            this.lblStaticImported.AutoSize = true;
            this.lblStaticImported.Location = new System.Drawing.Point(75, 32);
            this.lblStaticImported.Name = "lblStaticImported";
            this.lblStaticImported.Size = new System.Drawing.Size(163, 13);
            this.lblStaticImported.TabIndex = 0;
            this.lblStaticImported.Text = "Liczba raportów JPK importowanych:";
            // 
            // btnShowDetail
            // 
            this.btnShowDetail.Location = new System.Drawing.Point(190, 160);
            this.btnShowDetail.Name = "btnShowDetail";
            this.btnShowDetail.Size = new System.Drawing.Size(185, 29);
            this.btnShowDetail.TabIndex = 1;
            this.btnShowDetail.Text = "Szczegółowy raport";
            this.btnShowDetail.UseVisualStyleBackColor = true;
            this.btnShowDetail.Click += new System.EventHandler(this.btnShowDetail_Click);
            // 
            // JpkWizConversionReport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnShowDetail);
            this.Controls.Add(this.grpReport);
            this.Name = "JpkWizConversionReport";
            this.Size = new System.Drawing.Size(600, 241);
            this.grpReport.ResumeLayout(false);
            this.grpReport.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox grpReport;
        private System.Windows.Forms.Label lblStaticImported;
        private System.Windows.Forms.Label lblStaticImportedError;
        private System.Windows.Forms.Label lblStaticImportedOK;
        private System.Windows.Forms.Label lblImportedErrorNo;
        private System.Windows.Forms.Label lblImportedOKNo;
        private System.Windows.Forms.Label lblImportedNo;
        private System.Windows.Forms.Button btnShowDetail;
    }
}
