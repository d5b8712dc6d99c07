  namespace PrilaDex.Sign.UI.Controls
{
  partial class WizPerformSignDetails
  {
    /// <summary> 
    /// Wymagana zmienna projektanta.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Label lblInfo;
    private System.Windows.Forms.Button btnDetails;
    private System.Windows.Forms.GroupBox groupBox1;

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
      this.lblInfo = new System.Windows.Forms.Label();
      this.btnDetails = new System.Windows.Forms.Button();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.groupBox1.SuspendLayout();
      this.SuspendLayout();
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
      // btnDetails
      // 
      this.btnDetails.Location = new System.Drawing.Point(420, 28);
      this.btnDetails.Name = "btnDetails";
      this.btnDetails.Size = new System.Drawing.Size(104, 23);
      this.btnDetails.TabIndex = 1;
      this.btnDetails.Text = "btnDetails";
      this.btnDetails.UseVisualStyleBackColor = true;
      this.btnDetails.Click += new System.EventHandler(this.btnDetails_Click);
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.lblInfo);
      this.groupBox1.Controls.Add(this.btnDetails);
      this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.groupBox1.Location = new System.Drawing.Point(0, 0);
      this.groupBox1.Margin = new System.Windows.Forms.Padding(12);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Padding = new System.Windows.Forms.Padding(12);
      this.groupBox1.Size = new System.Drawing.Size(546, 79);
      this.groupBox1.TabIndex = 2;
      this.groupBox1.TabStop = false;
      // 
      // WizardPerformDetails
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.groupBox1);
      this.Name = "WizardPerformDetails";
      this.Size = new System.Drawing.Size(546, 79);
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.ResumeLayout(false);

    }

    #endregion
  }
  }
