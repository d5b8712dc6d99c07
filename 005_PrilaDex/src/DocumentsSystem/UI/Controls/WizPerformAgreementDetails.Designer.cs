namespace PrilaDex.DocumentsSystem.UI.Controls
{
	partial class WizPerformAgreementDetails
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
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.lblInfo = new System.Windows.Forms.Label();
			this.btnPreview = new System.Windows.Forms.Button();
			this.btnSign = new System.Windows.Forms.Button();
			this.btnPrint = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.btnPrint);
			this.groupBox1.Controls.Add(this.btnSign);
			this.groupBox1.Controls.Add(this.lblInfo);
			this.groupBox1.Controls.Add(this.btnPreview);
			this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBox1.Location = new System.Drawing.Point(0, 0);
			this.groupBox1.Margin = new System.Windows.Forms.Padding(12);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Padding = new System.Windows.Forms.Padding(12);
			this.groupBox1.Size = new System.Drawing.Size(546, 79);
			this.groupBox1.TabIndex = 3;
			this.groupBox1.TabStop = false;
			// 
			// lblInfo
			// 
			this.lblInfo.AutoSize = true;
			this.lblInfo.Location = new System.Drawing.Point(15, 33);
			this.lblInfo.Name = "lblInfo";
			this.lblInfo.Size = new System.Drawing.Size(35, 13);
			this.lblInfo.TabIndex = 0;
			this.lblInfo.Text = "lblInfo";
			// 
			// btnPreview
			// 
			this.btnPreview.Location = new System.Drawing.Point(208, 28);
			this.btnPreview.Name = "btnPreview";
			this.btnPreview.Size = new System.Drawing.Size(104, 23);
			this.btnPreview.TabIndex = 1;
			this.btnPreview.Text = "btnPreview";
			this.btnPreview.UseVisualStyleBackColor = true;
			this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
			// 
			// btnSign
			// 
			this.btnSign.Location = new System.Drawing.Point(318, 28);
			this.btnSign.Name = "btnSign";
			this.btnSign.Size = new System.Drawing.Size(104, 23);
			this.btnSign.TabIndex = 2;
			this.btnSign.Text = "btnSign";
			this.btnSign.UseVisualStyleBackColor = true;
			this.btnSign.Click += new System.EventHandler(this.btnSign_Click);
			// 
			// btnPrint
			// 
			this.btnPrint.Location = new System.Drawing.Point(428, 28);
			this.btnPrint.Name = "btnPrint";
			this.btnPrint.Size = new System.Drawing.Size(104, 23);
			this.btnPrint.TabIndex = 3;
			this.btnPrint.Text = "btnPrint";
			this.btnPrint.UseVisualStyleBackColor = true;
			this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
			// 
			// WizPerformAgreementDetails
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBox1);
			this.Name = "WizPerformAgreementDetails";
			this.Size = new System.Drawing.Size(546, 79);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label lblInfo;
		private System.Windows.Forms.Button btnPreview;
		private System.Windows.Forms.Button btnPrint;
		private System.Windows.Forms.Button btnSign;
	}
}
