  namespace PrilaDex.Sign.UI.Controls
{
  partial class StampDetailsPanel
  {
    /// <summary> 
    /// Wymagana zmienna projektanta.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private StampDetails tcMain;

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

    private void InitializeComponent() 
    {
      this.tcMain = new StampDetails();
      this.SuspendLayout();
      //
      // tcMain
      // 
      this.tcMain.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tcMain.Location = new System.Drawing.Point(0, 0);
      this.tcMain.Name = "tcMain";
      this.tcMain.Sign = null;
      this.tcMain.Size = new System.Drawing.Size(713, 304);
      this.tcMain.TabIndex = 5;
      tcMain.UnsavedChanges = false;
      //
      // StampDetailsWithButtons
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.Transparent;
      this.Controls.Add(this.tcMain);
      this.Name = "StampDetailsWithButtons";
      this.Size = new System.Drawing.Size(713, 304);
      this.Load += new System.EventHandler(this.StampDetailsWithButtons_Load);
      this.ResumeLayout(false);

    }

    #endregion
  }
  }
