namespace PrilaDex.DocumentsSystem.UI.Controls.DocTypesDetails {
    partial class PageJpkHeadingPanelControl {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.jpkFormCodeLabel = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.jpkReportBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.jpkFromDateLabel = new System.Windows.Forms.Label();
            this.jpkToDateLabel = new System.Windows.Forms.Label();
            this.jpkSubmittingPurposeTextBox = new System.Windows.Forms.TextBox();
            this.jpkSubmittingPurposeLabel = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.jpkTableLayoutPanelHeader = new System.Windows.Forms.TableLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.jpkFromDateTextBox = new System.Windows.Forms.TextBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.jpkToDateTextBox = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.jpkReportBindingSource)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.jpkTableLayoutPanelHeader.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // jpkFormCodeLabel
            // 
            this.jpkFormCodeLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.jpkFormCodeLabel.AutoSize = true;
            this.jpkFormCodeLabel.Location = new System.Drawing.Point(3, 6);
            this.jpkFormCodeLabel.Name = "jpkFormCodeLabel";
            this.jpkFormCodeLabel.Size = new System.Drawing.Size(43, 13);
            this.jpkFormCodeLabel.TabIndex = 3;
            this.jpkFormCodeLabel.Text = "Rodzaj:";
            // 
            // textBox1
            // 
            this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox1.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.jpkReportBindingSource, "FormCode", true));
            this.textBox1.Location = new System.Drawing.Point(123, 6);
            this.textBox1.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new System.Drawing.Size(150, 13);
            this.textBox1.TabIndex = 4;
            // 
            // jpkFromDateLabel
            // 
            this.jpkFromDateLabel.AutoSize = true;
            this.jpkFromDateLabel.Location = new System.Drawing.Point(0, 6);
            this.jpkFromDateLabel.Name = "jpkFromDateLabel";
            this.jpkFromDateLabel.Size = new System.Drawing.Size(22, 13);
            this.jpkFromDateLabel.TabIndex = 7;
            this.jpkFromDateLabel.Text = "od:";
            // 
            // jpkToDateLabel
            // 
            this.jpkToDateLabel.AutoSize = true;
            this.jpkToDateLabel.Location = new System.Drawing.Point(3, 6);
            this.jpkToDateLabel.Name = "jpkToDateLabel";
            this.jpkToDateLabel.Size = new System.Drawing.Size(22, 13);
            this.jpkToDateLabel.TabIndex = 8;
            this.jpkToDateLabel.Text = "do:";
            // 
            // jpkSubmittingPurposeTextBox
            // 
            this.jpkSubmittingPurposeTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.jpkSubmittingPurposeTextBox.Location = new System.Drawing.Point(123, 81);
            this.jpkSubmittingPurposeTextBox.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.jpkSubmittingPurposeTextBox.Name = "jpkSubmittingPurposeTextBox";
            this.jpkSubmittingPurposeTextBox.ReadOnly = true;
            this.jpkSubmittingPurposeTextBox.Size = new System.Drawing.Size(168, 13);
            this.jpkSubmittingPurposeTextBox.TabIndex = 11;
            // 
            // jpkSubmittingPurposeLabel
            // 
            this.jpkSubmittingPurposeLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.jpkSubmittingPurposeLabel.AutoSize = true;
            this.jpkSubmittingPurposeLabel.Location = new System.Drawing.Point(3, 81);
            this.jpkSubmittingPurposeLabel.Name = "jpkSubmittingPurposeLabel";
            this.jpkSubmittingPurposeLabel.Size = new System.Drawing.Size(68, 13);
            this.jpkSubmittingPurposeLabel.TabIndex = 12;
            this.jpkSubmittingPurposeLabel.Text = "Cel złożenia:";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.jpkTableLayoutPanelHeader);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(536, 119);
            this.groupBox1.TabIndex = 15;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Nagłówek";
            // 
            // jpkTableLayoutPanelHeader
            // 
            this.jpkTableLayoutPanelHeader.ColumnCount = 3;
            this.jpkTableLayoutPanelHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.jpkTableLayoutPanelHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.jpkTableLayoutPanelHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.jpkTableLayoutPanelHeader.Controls.Add(this.label2, 0, 1);
            this.jpkTableLayoutPanelHeader.Controls.Add(this.textBox2, 1, 1);
            this.jpkTableLayoutPanelHeader.Controls.Add(this.textBox1, 1, 0);
            this.jpkTableLayoutPanelHeader.Controls.Add(this.label1, 0, 2);
            this.jpkTableLayoutPanelHeader.Controls.Add(this.jpkFormCodeLabel, 0, 0);
            this.jpkTableLayoutPanelHeader.Controls.Add(this.jpkSubmittingPurposeLabel, 0, 3);
            this.jpkTableLayoutPanelHeader.Controls.Add(this.panel1, 1, 2);
            this.jpkTableLayoutPanelHeader.Controls.Add(this.panel2, 2, 2);
            this.jpkTableLayoutPanelHeader.Controls.Add(this.jpkSubmittingPurposeTextBox, 1, 3);
            this.jpkTableLayoutPanelHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.jpkTableLayoutPanelHeader.Location = new System.Drawing.Point(3, 16);
            this.jpkTableLayoutPanelHeader.Name = "jpkTableLayoutPanelHeader";
            this.jpkTableLayoutPanelHeader.RowCount = 4;
            this.jpkTableLayoutPanelHeader.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.jpkTableLayoutPanelHeader.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.jpkTableLayoutPanelHeader.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.jpkTableLayoutPanelHeader.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.jpkTableLayoutPanelHeader.Size = new System.Drawing.Size(530, 100);
            this.jpkTableLayoutPanelHeader.TabIndex = 18;
            // 
            // label2
            // 
            this.label2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 31);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(83, 13);
            this.label2.TabIndex = 16;
            this.label2.Text = "Kod systemowy:";
            // 
            // textBox2
            // 
            this.textBox2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox2.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.jpkReportBindingSource, "SystemCode", true));
            this.textBox2.Location = new System.Drawing.Point(123, 31);
            this.textBox2.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.textBox2.Name = "textBox2";
            this.textBox2.ReadOnly = true;
            this.textBox2.Size = new System.Drawing.Size(150, 13);
            this.textBox2.TabIndex = 15;
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 56);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 13);
            this.label1.TabIndex = 11;
            this.label1.Text = "Okres";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.jpkFromDateTextBox);
            this.panel1.Controls.Add(this.jpkFromDateLabel);
            this.panel1.Location = new System.Drawing.Point(120, 50);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(201, 25);
            this.panel1.TabIndex = 13;
            // 
            // jpkFromDateTextBox
            // 
            this.jpkFromDateTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.jpkFromDateTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.jpkReportBindingSource, "FromDate", true));
            this.jpkFromDateTextBox.Location = new System.Drawing.Point(31, 6);
            this.jpkFromDateTextBox.Name = "jpkFromDateTextBox";
            this.jpkFromDateTextBox.ReadOnly = true;
            this.jpkFromDateTextBox.Size = new System.Drawing.Size(172, 13);
            this.jpkFromDateTextBox.TabIndex = 10;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.jpkToDateTextBox);
            this.panel2.Controls.Add(this.jpkToDateLabel);
            this.panel2.Location = new System.Drawing.Point(325, 50);
            this.panel2.Margin = new System.Windows.Forms.Padding(0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(202, 25);
            this.panel2.TabIndex = 14;
            // 
            // jpkToDateTextBox
            // 
            this.jpkToDateTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.jpkToDateTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.jpkReportBindingSource, "ToDate", true));
            this.jpkToDateTextBox.Location = new System.Drawing.Point(31, 6);
            this.jpkToDateTextBox.Name = "jpkToDateTextBox";
            this.jpkToDateTextBox.ReadOnly = true;
            this.jpkToDateTextBox.Size = new System.Drawing.Size(170, 13);
            this.jpkToDateTextBox.TabIndex = 11;
            // 
            // PageJpkHeadingPanelControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "PageJpkHeadingPanelControl";
            this.Size = new System.Drawing.Size(536, 123);
            ((System.ComponentModel.ISupportInitialize)(this.jpkReportBindingSource)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.jpkTableLayoutPanelHeader.ResumeLayout(false);
            this.jpkTableLayoutPanelHeader.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.BindingSource jpkReportBindingSource;
        private System.Windows.Forms.Label jpkFormCodeLabel;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label jpkFromDateLabel;
        private System.Windows.Forms.Label jpkToDateLabel;
        private System.Windows.Forms.TextBox jpkSubmittingPurposeTextBox;
        private System.Windows.Forms.Label jpkSubmittingPurposeLabel;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TableLayoutPanel jpkTableLayoutPanelHeader;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.TextBox jpkFromDateTextBox;
        private System.Windows.Forms.TextBox jpkToDateTextBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBox2;
    }
}
