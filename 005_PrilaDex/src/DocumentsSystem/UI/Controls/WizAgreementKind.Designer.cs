namespace PrilaDex.DocumentsSystem.UI.Controls
{
	partial class WizAgreementKind
	{
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.GroupBox grpCreator;
		private System.Windows.Forms.RadioButton rbCreator1;
		private System.Windows.Forms.RadioButton rbCreator2;
		private System.Windows.Forms.TextBox textBoxPlikUmowy;
		private System.Windows.Forms.Label labelPlikUmowy;
		private System.Windows.Forms.OpenFileDialog openFile;
		private System.Windows.Forms.Button buttonPlikUmowy;
		private System.Windows.Forms.GroupBox grpObjection;
		private System.Windows.Forms.RadioButton rbObjection1;
		private System.Windows.Forms.RadioButton rbObjection2;
		private System.Windows.Forms.GroupBox grpKind;
		private System.Windows.Forms.RadioButton rbKind1;
		private System.Windows.Forms.RadioButton rbKind2;
		private System.Windows.Forms.RadioButton rbKind3;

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
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.grpObjection = new System.Windows.Forms.GroupBox();
			this.rbObjection1 = new System.Windows.Forms.RadioButton();
			this.rbObjection2 = new System.Windows.Forms.RadioButton();
			this.grpKind = new System.Windows.Forms.GroupBox();
			this.rbKind1 = new System.Windows.Forms.RadioButton();
			this.rbKind2 = new System.Windows.Forms.RadioButton();
			this.rbKind3 = new System.Windows.Forms.RadioButton();
			this.grpCreator = new System.Windows.Forms.GroupBox();
			this.rbCreator1 = new System.Windows.Forms.RadioButton();
			this.rbCreator2 = new System.Windows.Forms.RadioButton();
			this.buttonPlikUmowy = new System.Windows.Forms.Button();
			this.textBoxPlikUmowy = new System.Windows.Forms.TextBox();
			this.labelPlikUmowy = new System.Windows.Forms.Label();
			this.openFile = new System.Windows.Forms.OpenFileDialog();
			this.tableLayoutPanel1.SuspendLayout();
			this.grpObjection.SuspendLayout();
			this.grpKind.SuspendLayout();
			this.grpCreator.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 1;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Controls.Add(this.grpObjection, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.grpKind, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.grpCreator, 0, 2);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 3;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.Size = new System.Drawing.Size(513, 280);
			this.tableLayoutPanel1.TabIndex = 1;
			// 
			// grpObjection
			// 
			this.grpObjection.Controls.Add(this.rbObjection1);
			this.grpObjection.Controls.Add(this.rbObjection2);
			this.grpObjection.Dock = System.Windows.Forms.DockStyle.Top;
			this.grpObjection.Location = new System.Drawing.Point(8, 105);
			this.grpObjection.Margin = new System.Windows.Forms.Padding(8);
			this.grpObjection.Name = "grpObjection";
			this.grpObjection.Padding = new System.Windows.Forms.Padding(8);
			this.grpObjection.Size = new System.Drawing.Size(497, 61);
			this.grpObjection.TabIndex = 5;
			this.grpObjection.TabStop = false;
			// 
			// rbObjection1
			// 
			this.rbObjection1.AutoSize = true;
			this.rbObjection1.Location = new System.Drawing.Point(4, 16);
			this.rbObjection1.Name = "rbObjection1";
			this.rbObjection1.Size = new System.Drawing.Size(56, 17);
			this.rbObjection1.TabIndex = 1;
			this.rbObjection1.TabStop = true;
			this.rbObjection1.Text = "Zgoda";
			this.rbObjection1.CheckedChanged += new System.EventHandler(this.rbObjection_CheckedChanged);
			// 
			// rbObjection2
			// 
			this.rbObjection2.AutoSize = true;
			this.rbObjection2.Location = new System.Drawing.Point(4, 36);
			this.rbObjection2.Name = "rbObjection2";
			this.rbObjection2.Size = new System.Drawing.Size(68, 17);
			this.rbObjection2.TabIndex = 2;
			this.rbObjection2.TabStop = true;
			this.rbObjection2.Text = "Sprzeciw";
			this.rbObjection2.CheckedChanged += new System.EventHandler(this.rbObjection_CheckedChanged);
			// 
			// grpKind
			// 
			this.grpKind.Controls.Add(this.rbKind1);
			this.grpKind.Controls.Add(this.rbKind2);
			this.grpKind.Controls.Add(this.rbKind3);
			this.grpKind.Dock = System.Windows.Forms.DockStyle.Top;
			this.grpKind.Location = new System.Drawing.Point(8, 8);
			this.grpKind.Margin = new System.Windows.Forms.Padding(8);
			this.grpKind.Name = "grpKind";
			this.grpKind.Padding = new System.Windows.Forms.Padding(8);
			this.grpKind.Size = new System.Drawing.Size(497, 81);
			this.grpKind.TabIndex = 0;
			this.grpKind.TabStop = false;
			// 
			// rbKind1
			// 
			this.rbKind1.AutoSize = true;
			this.rbKind1.Location = new System.Drawing.Point(4, 16);
			this.rbKind1.Name = "rbKind1";
			this.rbKind1.Size = new System.Drawing.Size(118, 17);
			this.rbKind1.TabIndex = 1;
			this.rbKind1.TabStop = true;
			this.rbKind1.Text = "Umowa na wysyłkę";
			this.rbKind1.CheckedChanged += new System.EventHandler(this.rbKind_CheckedChanged);
			// 
			// rbKind2
			// 
			this.rbKind2.AutoSize = true;
			this.rbKind2.Location = new System.Drawing.Point(4, 36);
			this.rbKind2.Name = "rbKind2";
			this.rbKind2.Size = new System.Drawing.Size(108, 17);
			this.rbKind2.TabIndex = 2;
			this.rbKind2.TabStop = true;
			this.rbKind2.Text = "Umowa na odbiór";
			this.rbKind2.CheckedChanged += new System.EventHandler(this.rbKind_CheckedChanged);
			// 
			// rbKind3
			// 
			this.rbKind3.AutoSize = true;
			this.rbKind3.Location = new System.Drawing.Point(4, 56);
			this.rbKind3.Name = "rbKind3";
			this.rbKind3.Size = new System.Drawing.Size(155, 17);
			this.rbKind3.TabIndex = 3;
			this.rbKind3.TabStop = true;
			this.rbKind3.Text = "Umowa na wysyłkę i odbiór";
			this.rbKind3.CheckedChanged += new System.EventHandler(this.rbKind_CheckedChanged);
			// 
			// grpCreator
			// 
			this.grpCreator.Controls.Add(this.rbCreator1);
			this.grpCreator.Controls.Add(this.rbCreator2);
			this.grpCreator.Controls.Add(this.buttonPlikUmowy);
			this.grpCreator.Controls.Add(this.textBoxPlikUmowy);
			this.grpCreator.Controls.Add(this.labelPlikUmowy);
			this.grpCreator.Dock = System.Windows.Forms.DockStyle.Top;
			this.grpCreator.Location = new System.Drawing.Point(8, 182);
			this.grpCreator.Margin = new System.Windows.Forms.Padding(8);
			this.grpCreator.Name = "grpCreator";
			this.grpCreator.Padding = new System.Windows.Forms.Padding(8);
			this.grpCreator.Size = new System.Drawing.Size(497, 90);
			this.grpCreator.TabIndex = 4;
			this.grpCreator.TabStop = false;
			// 
			// rbCreator1
			// 
			this.rbCreator1.AutoSize = true;
			this.rbCreator1.Location = new System.Drawing.Point(4, 15);
			this.rbCreator1.Name = "rbCreator1";
			this.rbCreator1.Size = new System.Drawing.Size(14, 13);
			this.rbCreator1.TabIndex = 5;
			this.rbCreator1.TabStop = true;
			this.rbCreator1.CheckedChanged += new System.EventHandler(this.rbCreator_CheckedChanged);
			// 
			// rbCreator2
			// 
			this.rbCreator2.AutoSize = true;
			this.rbCreator2.Location = new System.Drawing.Point(4, 34);
			this.rbCreator2.Name = "rbCreator2";
			this.rbCreator2.Size = new System.Drawing.Size(14, 13);
			this.rbCreator2.TabIndex = 6;
			this.rbCreator2.TabStop = true;
			this.rbCreator2.CheckedChanged += new System.EventHandler(this.rbCreator_CheckedChanged);
			// 
			// buttonPlikUmowy
			// 
			this.buttonPlikUmowy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonPlikUmowy.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonPlikUmowy.Location = new System.Drawing.Point(394, 56);
			this.buttonPlikUmowy.Name = "buttonPlikUmowy";
			this.buttonPlikUmowy.Size = new System.Drawing.Size(75, 23);
			this.buttonPlikUmowy.TabIndex = 8;
			this.buttonPlikUmowy.Text = "Prze&glądaj...";
			this.buttonPlikUmowy.UseVisualStyleBackColor = true;
			this.buttonPlikUmowy.Click += new System.EventHandler(this.buttonPlikUmowy_Click);
			// 
			// textBoxPlikUmowy
			// 
			this.textBoxPlikUmowy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxPlikUmowy.Location = new System.Drawing.Point(164, 58);
			this.textBoxPlikUmowy.Name = "textBoxPlikUmowy";
			this.textBoxPlikUmowy.Size = new System.Drawing.Size(215, 20);
			this.textBoxPlikUmowy.TabIndex = 7;
			this.textBoxPlikUmowy.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxPlikUmowy_Validating);
			// 
			// labelPlikUmowy
			// 
			this.labelPlikUmowy.AutoSize = true;
			this.labelPlikUmowy.Location = new System.Drawing.Point(1, 61);
			this.labelPlikUmowy.Name = "labelPlikUmowy";
			this.labelPlikUmowy.Size = new System.Drawing.Size(157, 13);
			this.labelPlikUmowy.TabIndex = 9;
			this.labelPlikUmowy.Text = "Wskaż plik zawierajacy umowę:";
			// 
			// WizAgreementKind
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Name = "WizAgreementKind";
			this.Size = new System.Drawing.Size(513, 280);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.grpObjection.ResumeLayout(false);
			this.grpObjection.PerformLayout();
			this.grpKind.ResumeLayout(false);
			this.grpKind.PerformLayout();
			this.grpCreator.ResumeLayout(false);
			this.grpCreator.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
