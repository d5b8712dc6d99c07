  namespace PrilaDex.Sign.UI.Controls
{
  partial class StampDetails
  {
    /// <summary> 
    /// Wymagana zmienna projektanta.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Label lblName;
    private System.Windows.Forms.TextBox tbName;
    private System.Windows.Forms.TextBox tbEmail;
    private System.Windows.Forms.Label lblEmail;
    private System.Windows.Forms.TextBox tbFingerPrint;
    private System.Windows.Forms.Label lblFingerPrint;
    private System.Windows.Forms.DateTimePicker dtPicValidTo;
    private System.Windows.Forms.Label lblValidTo;
    private System.Windows.Forms.DateTimePicker dtPicValidFrom;
    private System.Windows.Forms.Label lblValidFrom;
    private System.Windows.Forms.CheckBox chkActive;
    private System.Windows.Forms.CheckBox chkDefault;
    private System.Windows.Forms.Label lblActive;
    private System.Windows.Forms.Label lblDefault;

    /// <summary> 
    /// Wyczyść wszystkie używane zasoby.
    /// </summary>
    /// <param name="disposing">prawda, jeżeli zarządzane zasoby powinny zostać zlikwidowane; w przeciwnym wypadku fałsz.</param>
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
    /// Wymagana metoda obsługi projektanta — nie należy modyfikować 
    /// zawartość tej metody z edytorem kodu.
    /// </summary>
    private void InitializeComponent()
    {
      this.lblName = new System.Windows.Forms.Label();
      this.tbName = new System.Windows.Forms.TextBox();
      this.tbEmail = new System.Windows.Forms.TextBox();
      this.lblEmail = new System.Windows.Forms.Label();
      this.tbFingerPrint = new System.Windows.Forms.TextBox();
      this.lblFingerPrint = new System.Windows.Forms.Label();
      this.dtPicValidTo = new System.Windows.Forms.DateTimePicker();
      this.lblValidTo = new System.Windows.Forms.Label();
      this.dtPicValidFrom = new System.Windows.Forms.DateTimePicker();
      this.lblValidFrom = new System.Windows.Forms.Label();
      this.chkActive = new System.Windows.Forms.CheckBox();
      this.chkDefault = new System.Windows.Forms.CheckBox();
      this.lblActive = new System.Windows.Forms.Label();
      this.lblDefault = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // lblName
      // 
      this.lblName.AutoSize = true;
      this.lblName.Location = new System.Drawing.Point(3, 6);
      this.lblName.Name = "lblName";
      this.lblName.Size = new System.Drawing.Size(45, 13);
      this.lblName.TabIndex = 0;
      this.lblName.Text = "lblName";
      // 
      // tbName
      // 
      this.tbName.Location = new System.Drawing.Point(86, 3);
      this.tbName.Name = "tbName";
      this.tbName.Size = new System.Drawing.Size(409, 20);
      this.tbName.TabIndex = 0;
      // 
      // tbEmail
      // 
      this.tbEmail.Location = new System.Drawing.Point(86, 29);
      this.tbEmail.Name = "tbEmail";
      this.tbEmail.Size = new System.Drawing.Size(409, 20);
      this.tbEmail.TabIndex = 1;
      // 
      // lblEmail
      // 
      this.lblEmail.AutoSize = true;
      this.lblEmail.Location = new System.Drawing.Point(3, 32);
      this.lblEmail.Name = "lblEmail";
      this.lblEmail.Size = new System.Drawing.Size(42, 13);
      this.lblEmail.TabIndex = 2;
      this.lblEmail.Text = "lblEmail";
      // 
      // tbFingerPrint
      // 
      this.tbFingerPrint.Location = new System.Drawing.Point(86, 128);
      this.tbFingerPrint.Name = "tbFingerPrint";
      this.tbFingerPrint.Size = new System.Drawing.Size(409, 20);
      this.tbFingerPrint.TabIndex = 6;
      // 
      // lblFingerPrint
      // 
      this.lblFingerPrint.AutoSize = true;
      this.lblFingerPrint.Location = new System.Drawing.Point(3, 131);
      this.lblFingerPrint.Name = "lblFingerPrint";
      this.lblFingerPrint.Size = new System.Drawing.Size(67, 13);
      this.lblFingerPrint.TabIndex = 4;
      this.lblFingerPrint.Text = "lblFingerPrint";
      // 
      // dtPicValidTo
      // 
      this.dtPicValidTo.Location = new System.Drawing.Point(358, 55);
      this.dtPicValidTo.Name = "dtPicValidTo";
      this.dtPicValidTo.Size = new System.Drawing.Size(137, 20);
      this.dtPicValidTo.TabIndex = 3;
      // 
      // lblValidTo
      // 
      this.lblValidTo.AutoSize = true;
      this.lblValidTo.Location = new System.Drawing.Point(275, 59);
      this.lblValidTo.Name = "lblValidTo";
      this.lblValidTo.Size = new System.Drawing.Size(53, 13);
      this.lblValidTo.TabIndex = 18;
      this.lblValidTo.Text = "lblValidTo";
      // 
      // dtPicValidFrom
      // 
      this.dtPicValidFrom.Location = new System.Drawing.Point(86, 55);
      this.dtPicValidFrom.Name = "dtPicValidFrom";
      this.dtPicValidFrom.Size = new System.Drawing.Size(137, 20);
      this.dtPicValidFrom.TabIndex = 2;
      // 
      // lblValidFrom
      // 
      this.lblValidFrom.AutoSize = true;
      this.lblValidFrom.Location = new System.Drawing.Point(3, 59);
      this.lblValidFrom.Name = "lblValidFrom";
      this.lblValidFrom.Size = new System.Drawing.Size(63, 13);
      this.lblValidFrom.TabIndex = 16;
      this.lblValidFrom.Text = "lblValidFrom";
      // 
      // chkActive
      // 
      this.chkActive.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.chkActive.Location = new System.Drawing.Point(86, 81);
      this.chkActive.Name = "chkActive";
      this.chkActive.Size = new System.Drawing.Size(113, 17);
      this.chkActive.TabIndex = 19;
      this.chkActive.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.chkActive.UseVisualStyleBackColor = true;
      // 
      // chkDefault
      // 
      this.chkDefault.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.chkDefault.Location = new System.Drawing.Point(86, 104);
      this.chkDefault.Name = "chkDefault";
      this.chkDefault.Size = new System.Drawing.Size(113, 17);
      this.chkDefault.TabIndex = 20;
      this.chkDefault.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.chkDefault.UseVisualStyleBackColor = true;
      // 
      // lblActive
      // 
      this.lblActive.AutoSize = true;
      this.lblActive.Location = new System.Drawing.Point(3, 83);
      this.lblActive.Name = "lblActive";
      this.lblActive.Size = new System.Drawing.Size(35, 13);
      this.lblActive.TabIndex = 21;
      this.lblActive.Text = "label1";
      // 
      // lblDefault
      // 
      this.lblDefault.AutoSize = true;
      this.lblDefault.Location = new System.Drawing.Point(3, 106);
      this.lblDefault.Name = "lblDefault";
      this.lblDefault.Size = new System.Drawing.Size(35, 13);
      this.lblDefault.TabIndex = 22;
      this.lblDefault.Text = "label2";
      // 
      // StampDetails
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.lblDefault);
      this.Controls.Add(this.lblActive);
      this.Controls.Add(this.chkActive);
      this.Controls.Add(this.chkDefault);
      this.Controls.Add(this.dtPicValidTo);
      this.Controls.Add(this.lblValidTo);
      this.Controls.Add(this.dtPicValidFrom);
      this.Controls.Add(this.lblValidFrom);
      this.Controls.Add(this.tbFingerPrint);
      this.Controls.Add(this.lblFingerPrint);
      this.Controls.Add(this.tbEmail);
      this.Controls.Add(this.lblEmail);
      this.Controls.Add(this.tbName);
      this.Controls.Add(this.lblName);
      this.MinimumSize = new System.Drawing.Size(500, 155);
      this.Name = "StampDetails";
      this.Size = new System.Drawing.Size(503, 155);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion
  }
  }
