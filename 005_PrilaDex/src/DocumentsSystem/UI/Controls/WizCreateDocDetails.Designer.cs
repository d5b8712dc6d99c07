namespace PrilaDex.DocumentsSystem.UI.Controls
{
  partial class WizCreateDocDetails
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
      this.grbMain = new System.Windows.Forms.GroupBox();
      this.errProvider = new System.Windows.Forms.ErrorProvider(this.components);
      ((System.ComponentModel.ISupportInitialize)(this.errProvider)).BeginInit();
      this.SuspendLayout();
      // 
      // grbMain
      // 
      this.grbMain.Dock = System.Windows.Forms.DockStyle.Fill;
      this.grbMain.Location = new System.Drawing.Point(0, 0);
      this.grbMain.Name = "grbMain";
      this.grbMain.Padding = new System.Windows.Forms.Padding(12);
      this.grbMain.Size = new System.Drawing.Size(425, 234);
      this.grbMain.TabIndex = 0;
      this.grbMain.TabStop = false;
      this.grbMain.Text = "Uzupełnij szczegóły dokumentu";
      // 
      // errProvider
      // 
      this.errProvider.ContainerControl = this;
      // 
      // WizCreateDocDetails
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.grbMain);
      this.Name = "WizCreateDocDetails";
      this.Size = new System.Drawing.Size(425, 234);
      ((System.ComponentModel.ISupportInitialize)(this.errProvider)).EndInit();
      this.ResumeLayout(false);
    }

    #endregion

    private System.Windows.Forms.GroupBox grbMain;
    private System.Windows.Forms.ErrorProvider errProvider;
  }
}
