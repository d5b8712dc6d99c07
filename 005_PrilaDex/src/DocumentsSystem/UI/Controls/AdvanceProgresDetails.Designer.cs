namespace PrilaDex.DocumentsSystem.UI.Controls
{
  partial class AdvanceProgresDetails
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
      this.grbProgres = new System.Windows.Forms.GroupBox();
      this.tlpPerform = new System.Windows.Forms.TableLayoutPanel();
      this.lblCounts = new System.Windows.Forms.Label();
      this.progresBar = new System.Windows.Forms.ProgressBar();
      this.ucProgresItemsList = new ProgresElementsList();
      this.grbOptions = new System.Windows.Forms.GroupBox();
      this.btClose = new System.Windows.Forms.Button();
      this.btnCopy2Clipboard = new System.Windows.Forms.Button();
      this.btnShowDetails = new System.Windows.Forms.Button();
      this.statusSmallIconList = new System.Windows.Forms.ImageList(this.components);
      this.itemProgressBar = new System.Windows.Forms.ProgressBar();
      this.lbItemProgress = new System.Windows.Forms.Label();
      this.tlpMain.SuspendLayout();
      this.grbProgres.SuspendLayout();
      this.tlpPerform.SuspendLayout();
      this.grbOptions.SuspendLayout();
      this.SuspendLayout();
      // 
      // tlpMain
      // 
      this.tlpMain.ColumnCount = 1;
      this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tlpMain.Controls.Add(this.grbProgres, 0, 0);
      this.tlpMain.Controls.Add(this.grbOptions, 0, 1);
      this.tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tlpMain.Location = new System.Drawing.Point(3, 3);
      this.tlpMain.Name = "tlpMain";
      this.tlpMain.RowCount = 2;
      this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 47.55839F));
      this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 59F));
      this.tlpMain.Size = new System.Drawing.Size(461, 376);
      this.tlpMain.TabIndex = 0;
      // 
      // grbProgres
      // 
      this.grbProgres.Controls.Add(this.tlpPerform);
      this.grbProgres.Dock = System.Windows.Forms.DockStyle.Fill;
      this.grbProgres.Location = new System.Drawing.Point(3, 3);
      this.grbProgres.Name = "grbProgres";
      this.grbProgres.Size = new System.Drawing.Size(455, 311);
      this.grbProgres.TabIndex = 0;
      this.grbProgres.TabStop = false;
      this.grbProgres.Text = "grbProgresTitle";
      // 
      // tlpPerform
      // 
      this.tlpPerform.ColumnCount = 1;
      this.tlpPerform.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tlpPerform.Controls.Add(this.lbItemProgress, 0, 1);
      this.tlpPerform.Controls.Add(this.lblCounts, 0, 3);
      this.tlpPerform.Controls.Add(this.progresBar, 0, 4);
      this.tlpPerform.Controls.Add(this.ucProgresItemsList, 0, 0);
      this.tlpPerform.Controls.Add(this.itemProgressBar, 0, 2);
      this.tlpPerform.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tlpPerform.Location = new System.Drawing.Point(3, 16);
      this.tlpPerform.Name = "tlpPerform";
      this.tlpPerform.RowCount = 5;
      this.tlpPerform.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tlpPerform.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tlpPerform.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tlpPerform.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tlpPerform.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tlpPerform.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tlpPerform.Size = new System.Drawing.Size(449, 292);
      this.tlpPerform.TabIndex = 0;
      // 
      // lblCounts
      // 
      this.lblCounts.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
      this.lblCounts.Location = new System.Drawing.Point(3, 255);
      this.lblCounts.Name = "lblCounts";
      this.lblCounts.Size = new System.Drawing.Size(443, 13);
      this.lblCounts.TabIndex = 1;
      this.lblCounts.Text = "lblCounts";
      this.lblCounts.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // progresBar
      // 
      this.progresBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
      this.progresBar.Location = new System.Drawing.Point(3, 275);
      this.progresBar.Name = "progresBar";
      this.progresBar.Size = new System.Drawing.Size(443, 14);
      this.progresBar.TabIndex = 0;
      // 
      // ucProgresItemsList
      // 
      this.ucProgresItemsList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.ucProgresItemsList.Location = new System.Drawing.Point(3, 3);
      this.ucProgresItemsList.MultiSelect = false;
      this.ucProgresItemsList.Name = "ucProgresItemsList";
      this.ucProgresItemsList.Size = new System.Drawing.Size(443, 206);
      this.ucProgresItemsList.TabIndex = 3;
      // 
      // grbOptions
      // 
      this.grbOptions.Controls.Add(this.btClose);
      this.grbOptions.Controls.Add(this.btnCopy2Clipboard);
      this.grbOptions.Controls.Add(this.btnShowDetails);
      this.grbOptions.Dock = System.Windows.Forms.DockStyle.Fill;
      this.grbOptions.Location = new System.Drawing.Point(3, 320);
      this.grbOptions.Name = "grbOptions";
      this.grbOptions.Size = new System.Drawing.Size(455, 53);
      this.grbOptions.TabIndex = 1;
      this.grbOptions.TabStop = false;
      // 
      // btClose
      // 
      this.btClose.Anchor = System.Windows.Forms.AnchorStyles.Right;
      this.btClose.Location = new System.Drawing.Point(362, 19);
      this.btClose.Name = "btClose";
      this.btClose.Size = new System.Drawing.Size(74, 23);
      this.btClose.TabIndex = 2;
      this.btClose.Text = "Zamknij";
      this.btClose.UseVisualStyleBackColor = true;
      this.btClose.Click += new System.EventHandler(this.btClose_Click);
      // 
      // btnCopy2Clipboard
      // 
      this.btnCopy2Clipboard.Anchor = System.Windows.Forms.AnchorStyles.Right;
      this.btnCopy2Clipboard.Location = new System.Drawing.Point(90, 19);
      this.btnCopy2Clipboard.Name = "btnCopy2Clipboard";
      this.btnCopy2Clipboard.Size = new System.Drawing.Size(120, 23);
      this.btnCopy2Clipboard.TabIndex = 1;
      this.btnCopy2Clipboard.Text = "Skopiuj do schowka";
      this.btnCopy2Clipboard.UseVisualStyleBackColor = true;
      this.btnCopy2Clipboard.Click += new System.EventHandler(this.btnCopy2Clipboard_Click);
      // 
      // btnShowDetails
      // 
      this.btnShowDetails.Anchor = System.Windows.Forms.AnchorStyles.Right;
      this.btnShowDetails.Location = new System.Drawing.Point(225, 19);
      this.btnShowDetails.Name = "btnShowDetails";
      this.btnShowDetails.Size = new System.Drawing.Size(120, 23);
      this.btnShowDetails.TabIndex = 0;
      this.btnShowDetails.Text = "Pokaż podsumowanie";
      this.btnShowDetails.UseVisualStyleBackColor = true;
      this.btnShowDetails.Click += new System.EventHandler(this.btnShowDetails_Click);
      // 
      // statusSmallIconList
      // 
      this.statusSmallIconList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
      this.statusSmallIconList.ImageSize = new System.Drawing.Size(16, 16);
      this.statusSmallIconList.TransparentColor = System.Drawing.Color.Transparent;
      // 
      // itemProgressBar
      // 
      this.itemProgressBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
      this.itemProgressBar.Location = new System.Drawing.Point(3, 235);
      this.itemProgressBar.Name = "itemProgressBar";
      this.itemProgressBar.Size = new System.Drawing.Size(443, 14);
      this.itemProgressBar.TabIndex = 4;
      // 
      // lbItemProgress
      // 
      this.lbItemProgress.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
      this.lbItemProgress.Location = new System.Drawing.Point(3, 215);
      this.lbItemProgress.Name = "lbItemProgress";
      this.lbItemProgress.Size = new System.Drawing.Size(443, 13);
      this.lbItemProgress.TabIndex = 5;
      this.lbItemProgress.Text = "lbItemProgress";
      this.lbItemProgress.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // AdvanceProgresDetails
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.tlpMain);
      this.Name = "AdvanceProgresDetails";
      this.Padding = new System.Windows.Forms.Padding(3);
      this.Size = new System.Drawing.Size(467, 382);
      this.tlpMain.ResumeLayout(false);
      this.grbProgres.ResumeLayout(false);
      this.tlpPerform.ResumeLayout(false);
      this.grbOptions.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #endregion

    private System.Windows.Forms.TableLayoutPanel tlpMain;
    private System.Windows.Forms.GroupBox grbProgres;
    private System.Windows.Forms.TableLayoutPanel tlpPerform;
    private System.Windows.Forms.ProgressBar progresBar;
    private System.Windows.Forms.Label lblCounts;
    private ProgresElementsList ucProgresItemsList;
    private System.Windows.Forms.ImageList statusSmallIconList;
    private System.Windows.Forms.GroupBox grbOptions;
    private System.Windows.Forms.Button btnShowDetails;
    private System.Windows.Forms.Button btnCopy2Clipboard;
    private System.Windows.Forms.Button btClose;
    private System.Windows.Forms.Label lbItemProgress;
    private System.Windows.Forms.ProgressBar itemProgressBar;
  }
}
