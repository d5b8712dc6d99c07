  namespace PrilaDex.Sign.UI.Controls
{
  partial class WizStampDetails
  {
    /// <summary> 
    /// Wymagana zmienna projektanta.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Label lblValidFrom;
    private System.Windows.Forms.DateTimePicker dtPicValidFrom;
    private System.Windows.Forms.DateTimePicker dtPicValidTo;
    private System.Windows.Forms.Label lblValidTo;
    private System.Windows.Forms.Label lblEmail;
    private System.Windows.Forms.TextBox tbEmail;
    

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

    #region Component Designer generated code

    /// <summary> 
    /// Wymagana metoda obsługi projektanta — nie należy modyfikować 
    /// zawartość tej metody z edytorem kodu.
    /// </summary>
    private void InitializeComponent()
    {
      this.lblValidFrom = new System.Windows.Forms.Label();
      this.dtPicValidFrom = new System.Windows.Forms.DateTimePicker();
      this.dtPicValidTo = new System.Windows.Forms.DateTimePicker();
      this.lblValidTo = new System.Windows.Forms.Label();
      this.lblEmail = new System.Windows.Forms.Label();
      this.tbEmail = new System.Windows.Forms.TextBox();
      ((System.ComponentModel.ISupportInitialize)(this.errProvider)).BeginInit();
      this.SuspendLayout();
      // 
      // lblValidFrom
      // 
      this.lblValidFrom.AutoSize = true;
      this.lblValidFrom.Location = new System.Drawing.Point(1, 33);
      this.lblValidFrom.Name = "lblValidFrom";
      this.lblValidFrom.Size = new System.Drawing.Size(63, 13);
      this.lblValidFrom.TabIndex = 4;
      this.lblValidFrom.Text = "lblValidFrom";
      // 
      // dtPicValidFrom
      // 
      this.dtPicValidFrom.Location = new System.Drawing.Point(78, 29);
      this.dtPicValidFrom.Name = "dtPicValidFrom";
      this.dtPicValidFrom.Size = new System.Drawing.Size(137, 20);
      this.dtPicValidFrom.TabIndex = 2;
      // 
      // dtPicValidTo
      // 
      this.dtPicValidTo.Location = new System.Drawing.Point(369, 29);
      this.dtPicValidTo.Name = "dtPicValidTo";
      this.dtPicValidTo.Size = new System.Drawing.Size(137, 20);
      this.dtPicValidTo.TabIndex = 3;
      // 
      // lblValidTo
      // 
      this.lblValidTo.AutoSize = true;
      this.lblValidTo.Location = new System.Drawing.Point(293, 33);
      this.lblValidTo.Name = "lblValidTo";
      this.lblValidTo.Size = new System.Drawing.Size(53, 13);
      this.lblValidTo.TabIndex = 6;
      this.lblValidTo.Text = "lblValidTo";
      // 
      // lblEmail
      // 
      this.lblEmail.AutoSize = true;
      this.lblEmail.Location = new System.Drawing.Point(2, 58);
      this.lblEmail.Name = "lblEmail";
      this.lblEmail.Size = new System.Drawing.Size(42, 13);
      this.lblEmail.TabIndex = 8;
      this.lblEmail.Text = "lblEmail";
      // 
      // tbEmail
      // 
      this.tbEmail.CausesValidation = false;
      this.tbEmail.Location = new System.Drawing.Point(78, 55);
      this.tbEmail.Name = "tbEmail";
      this.tbEmail.Size = new System.Drawing.Size(428, 20);
      this.tbEmail.TabIndex = 4;
      // 
      // WizStampDetails
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.lblValidFrom);
      this.Controls.Add(this.dtPicValidTo);
      this.Controls.Add(this.tbEmail);
      this.Controls.Add(this.lblValidTo);
      this.Controls.Add(this.lblEmail);
      this.Controls.Add(this.dtPicValidFrom);
      this.Name = "WizStampDetails";
      this.Padding = new System.Windows.Forms.Padding(0, 0, 24, 0);
      this.Controls.SetChildIndex(this.dtPicValidFrom, 0);
      this.Controls.SetChildIndex(this.lblEmail, 0);
      this.Controls.SetChildIndex(this.lblValidTo, 0);
      this.Controls.SetChildIndex(this.tbEmail, 0);
      this.Controls.SetChildIndex(this.dtPicValidTo, 0);
      this.Controls.SetChildIndex(this.lblValidFrom, 0);
      ((System.ComponentModel.ISupportInitialize)(this.errProvider)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
    
  }
  }
