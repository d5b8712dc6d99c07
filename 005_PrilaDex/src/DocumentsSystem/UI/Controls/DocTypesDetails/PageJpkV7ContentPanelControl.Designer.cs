namespace PrilaDex.DocumentsSystem.UI.Controls.DocTypesDetails
{
    partial class PageJpkV7ContentPanelControl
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
            this.jpkFormCodeLabel = new System.Windows.Forms.Label();
            this.jpkReportBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.jpkTableLayoutPanelHeader = new System.Windows.Forms.TableLayoutPanel();
            this.containsEvidence = new System.Windows.Forms.TextBox();
            this.containsDeclaration = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.jpkReportBindingSource)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.jpkTableLayoutPanelHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // jpkFormCodeLabel
            // 
            this.jpkFormCodeLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.jpkFormCodeLabel.AutoSize = true;
            this.jpkFormCodeLabel.Location = new System.Drawing.Point(3, 6);
            this.jpkFormCodeLabel.Name = "jpkFormCodeLabel";
            this.jpkFormCodeLabel.Size = new System.Drawing.Size(102, 13);
            this.jpkFormCodeLabel.TabIndex = 3;
            this.jpkFormCodeLabel.Text = "Część deklaracyjna:";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.jpkTableLayoutPanelHeader);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(536, 70);
            this.groupBox1.TabIndex = 15;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Zawartość";
            // 
            // jpkTableLayoutPanelHeader
            // 
            this.jpkTableLayoutPanelHeader.ColumnCount = 2;
            this.jpkTableLayoutPanelHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.jpkTableLayoutPanelHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.jpkTableLayoutPanelHeader.Controls.Add(this.containsEvidence, 1, 1);
            this.jpkTableLayoutPanelHeader.Controls.Add(this.containsDeclaration, 1, 0);
            this.jpkTableLayoutPanelHeader.Controls.Add(this.label1, 0, 1);
            this.jpkTableLayoutPanelHeader.Controls.Add(this.jpkFormCodeLabel, 0, 0);
            this.jpkTableLayoutPanelHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.jpkTableLayoutPanelHeader.Location = new System.Drawing.Point(3, 16);
            this.jpkTableLayoutPanelHeader.Name = "jpkTableLayoutPanelHeader";
            this.jpkTableLayoutPanelHeader.RowCount = 2;
            this.jpkTableLayoutPanelHeader.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.jpkTableLayoutPanelHeader.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.jpkTableLayoutPanelHeader.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.jpkTableLayoutPanelHeader.Size = new System.Drawing.Size(530, 51);
            this.jpkTableLayoutPanelHeader.TabIndex = 18;
            // 
            // containsEvidence
            // 
            this.containsEvidence.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.containsEvidence.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.jpkReportBindingSource, "ContainsEvidenceTxt", true));
            this.containsEvidence.Location = new System.Drawing.Point(123, 31);
            this.containsEvidence.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.containsEvidence.Name = "containsEvidence";
            this.containsEvidence.ReadOnly = true;
            this.containsEvidence.Size = new System.Drawing.Size(150, 13);
            this.containsEvidence.TabIndex = 13;
            // 
            // containsDeclaration
            // 
            this.containsDeclaration.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.containsDeclaration.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.jpkReportBindingSource, "ContainsDeclarationTxt", true));
            this.containsDeclaration.Location = new System.Drawing.Point(123, 6);
            this.containsDeclaration.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.containsDeclaration.Name = "containsDeclaration";
            this.containsDeclaration.ReadOnly = true;
            this.containsDeclaration.Size = new System.Drawing.Size(150, 13);
            this.containsDeclaration.TabIndex = 12;
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 31);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(101, 13);
            this.label1.TabIndex = 11;
            this.label1.Text = "Część ewidencyjna:";
            // 
            // PageJpkV7ContentPanelControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "PageJpkV7ContentPanelControl";
            this.Size = new System.Drawing.Size(536, 73);
            ((System.ComponentModel.ISupportInitialize)(this.jpkReportBindingSource)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.jpkTableLayoutPanelHeader.ResumeLayout(false);
            this.jpkTableLayoutPanelHeader.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.BindingSource jpkReportBindingSource;
        private System.Windows.Forms.Label jpkFormCodeLabel;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TableLayoutPanel jpkTableLayoutPanelHeader;
        private System.Windows.Forms.TextBox containsEvidence;
        private System.Windows.Forms.TextBox containsDeclaration;
    }
}
