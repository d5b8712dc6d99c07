namespace PrilaDex.DocumentsSystem.UI.Controls
{
  partial class WizardDocumentsSendSummary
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
      this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
      this.grpPooh = new System.Windows.Forms.GroupBox();
      this.label3 = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.label1 = new System.Windows.Forms.Label();
      this.lblText = new System.Windows.Forms.Label();
      this.txtWarning = new System.Windows.Forms.Label();
      this.txtPackageTerm = new System.Windows.Forms.Label();
      this.txtPackageUse = new System.Windows.Forms.Label();
      this.txtSendCount = new System.Windows.Forms.Label();
      this.pbSendWarning = new System.Windows.Forms.PictureBox();
      this.pbTermWarning = new System.Windows.Forms.PictureBox();
      this.ttWarning = new System.Windows.Forms.ToolTip(this.components);
      this.tlpMain.SuspendLayout();
      this.grpPooh.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pbSendWarning)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pbTermWarning)).BeginInit();
      this.SuspendLayout();
      // 
      // tlpMain
      // 
      this.tlpMain.ColumnCount = 1;
      this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tlpMain.Controls.Add(this.grpPooh, 0, 1);
      this.tlpMain.Controls.Add(this.lblText, 0, 0);
      this.tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tlpMain.Location = new System.Drawing.Point(0, 0);
      this.tlpMain.Name = "tlpMain";
      this.tlpMain.RowCount = 2;
      this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tlpMain.Size = new System.Drawing.Size(408, 251);
      this.tlpMain.TabIndex = 3;
      // 
      // grpPooh
      // 
      this.grpPooh.Controls.Add(this.pbTermWarning);
      this.grpPooh.Controls.Add(this.pbSendWarning);
      this.grpPooh.Controls.Add(this.txtSendCount);
      this.grpPooh.Controls.Add(this.txtPackageUse);
      this.grpPooh.Controls.Add(this.txtPackageTerm);
      this.grpPooh.Controls.Add(this.txtWarning);
      this.grpPooh.Controls.Add(this.label3);
      this.grpPooh.Controls.Add(this.label2);
      this.grpPooh.Controls.Add(this.label1);
      this.grpPooh.Dock = System.Windows.Forms.DockStyle.Fill;
      this.grpPooh.Location = new System.Drawing.Point(3, 25);
      this.grpPooh.Margin = new System.Windows.Forms.Padding(3, 12, 3, 3);
      this.grpPooh.Name = "grpPooh";
      this.grpPooh.Size = new System.Drawing.Size(402, 223);
      this.grpPooh.TabIndex = 3;
      this.grpPooh.TabStop = false;
      this.grpPooh.Text = "Pakiety wysyłki dokumentów w serwisie www.wymiana-dokumentow.example";
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(73, 92);
      this.label3.Margin = new System.Windows.Forms.Padding(0);
      this.label3.Name = "label3";
      this.label3.Padding = new System.Windows.Forms.Padding(6);
      this.label3.Size = new System.Drawing.Size(185, 25);
      this.label3.TabIndex = 2;
      this.label3.Text = "Termin ważności pakietów wysyłki:";
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(73, 67);
      this.label2.Margin = new System.Windows.Forms.Padding(0);
      this.label2.Name = "label2";
      this.label2.Padding = new System.Windows.Forms.Padding(6);
      this.label2.Size = new System.Drawing.Size(175, 25);
      this.label2.TabIndex = 1;
      this.label2.Text = "Wykorzystanie pakietów wysyłki:";
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(73, 42);
      this.label1.Margin = new System.Windows.Forms.Padding(0);
      this.label1.Name = "label1";
      this.label1.Padding = new System.Windows.Forms.Padding(6);
      this.label1.Size = new System.Drawing.Size(177, 25);
      this.label1.TabIndex = 0;
      this.label1.Text = "Liczba dokumentów do wysłania:";
      // 
      // lblText
      // 
      this.lblText.AutoSize = true;
      this.lblText.Location = new System.Drawing.Point(3, 0);
      this.lblText.Name = "lblText";
      this.lblText.Size = new System.Drawing.Size(0, 13);
      this.lblText.TabIndex = 2;
      // 
      // txtWarning
      // 
      this.txtWarning.AutoSize = true;
      this.txtWarning.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this.txtWarning.Location = new System.Drawing.Point(81, 147);
      this.txtWarning.Margin = new System.Windows.Forms.Padding(8);
      this.txtWarning.Name = "txtWarning";
      this.txtWarning.Size = new System.Drawing.Size(283, 13);
      this.txtWarning.TabIndex = 4;
      this.txtWarning.Text = "za 5 dni upłynie ważność pakietu 4 dokumentów";
      // 
      // txtPackageTerm
      // 
      this.txtPackageTerm.AutoSize = true;
      this.txtPackageTerm.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this.txtPackageTerm.Location = new System.Drawing.Point(258, 92);
      this.txtPackageTerm.Margin = new System.Windows.Forms.Padding(0);
      this.txtPackageTerm.Name = "txtPackageTerm";
      this.txtPackageTerm.Padding = new System.Windows.Forms.Padding(6);
      this.txtPackageTerm.Size = new System.Drawing.Size(83, 25);
      this.txtPackageTerm.TabIndex = 5;
      this.txtPackageTerm.Text = "12-08-2012";
      // 
      // txtPackageUse
      // 
      this.txtPackageUse.AutoSize = true;
      this.txtPackageUse.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this.txtPackageUse.Location = new System.Drawing.Point(259, 67);
      this.txtPackageUse.Margin = new System.Windows.Forms.Padding(0);
      this.txtPackageUse.Name = "txtPackageUse";
      this.txtPackageUse.Padding = new System.Windows.Forms.Padding(6);
      this.txtPackageUse.Size = new System.Drawing.Size(60, 25);
      this.txtPackageUse.TabIndex = 6;
      this.txtPackageUse.Text = "43/205";
      // 
      // txtSendCount
      // 
      this.txtSendCount.AutoSize = true;
      this.txtSendCount.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this.txtSendCount.Location = new System.Drawing.Point(259, 42);
      this.txtSendCount.Margin = new System.Windows.Forms.Padding(0);
      this.txtSendCount.Name = "txtSendCount";
      this.txtSendCount.Padding = new System.Windows.Forms.Padding(6);
      this.txtSendCount.Size = new System.Drawing.Size(26, 25);
      this.txtSendCount.TabIndex = 7;
      this.txtSendCount.Text = "4";
      // 
      // pbSendWarning
      // 
      this.pbSendWarning.Location = new System.Drawing.Point(6, 42);
      this.pbSendWarning.Name = "pbSendWarning";
      this.pbSendWarning.Size = new System.Drawing.Size(64, 64);
      this.pbSendWarning.TabIndex = 8;
      this.pbSendWarning.TabStop = false;
      // 
      // pbTermWarning
      // 
      this.pbTermWarning.Location = new System.Drawing.Point(6, 147);
      this.pbTermWarning.Name = "pbTermWarning";
      this.pbTermWarning.Size = new System.Drawing.Size(64, 64);
      this.pbTermWarning.TabIndex = 9;
      this.pbTermWarning.TabStop = false;
      // 
      // WizardDocumentsSendSummary
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.tlpMain);
      this.Margin = new System.Windows.Forms.Padding(0);
      this.Name = "WizardDocumentsSendSummary";
      this.Size = new System.Drawing.Size(408, 251);
      this.tlpMain.ResumeLayout(false);
      this.tlpMain.PerformLayout();
      this.grpPooh.ResumeLayout(false);
      this.grpPooh.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pbSendWarning)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pbTermWarning)).EndInit();
      this.ResumeLayout(false);
    }

    #endregion

    private System.Windows.Forms.TableLayoutPanel tlpMain;
    private System.Windows.Forms.Label lblText;
    private System.Windows.Forms.GroupBox grpPooh;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label txtWarning;
    private System.Windows.Forms.Label txtSendCount;
    private System.Windows.Forms.Label txtPackageUse;
    private System.Windows.Forms.Label txtPackageTerm;
    private System.Windows.Forms.PictureBox pbSendWarning;
    private System.Windows.Forms.PictureBox pbTermWarning;
    private System.Windows.Forms.ToolTip ttWarning;
  }
}
