namespace PrilaDex.DocumentsSystem.UI.Controls
    {
    partial class ProgresDetails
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
            this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this.grbProgres = new System.Windows.Forms.GroupBox();
            this.tlpPerform = new System.Windows.Forms.TableLayoutPanel();
            this.tlpGroup = new System.Windows.Forms.TableLayoutPanel();
            this.lblCounts = new System.Windows.Forms.Label();
            this.progresBar = new System.Windows.Forms.ProgressBar();
            this.grbOptions = new System.Windows.Forms.GroupBox();
            this.btnCopy2Clipboard = new System.Windows.Forms.Button();
            this.btnShowDetails = new System.Windows.Forms.Button();
            this.statusSmallIconList = new System.Windows.Forms.ImageList(this.components);
            this.btClose = new System.Windows.Forms.Button();
            this.ucProgresItemsList = new PrilaDex.DocumentsSystem.UI.Controls.ProgresElementsList();
            this.tlpMain.SuspendLayout();
            this.grbProgres.SuspendLayout();
            this.tlpPerform.SuspendLayout();
            this.tlpGroup.SuspendLayout();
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
            this.tlpMain.Size = new System.Drawing.Size(461, 304);
            this.tlpMain.TabIndex = 0;
            // 
            // grbProgres
            // 
            this.grbProgres.Controls.Add(this.tlpPerform);
            this.grbProgres.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grbProgres.Location = new System.Drawing.Point(3, 3);
            this.grbProgres.Name = "grbProgres";
            this.grbProgres.Size = new System.Drawing.Size(455, 239);
            this.grbProgres.TabIndex = 0;
            this.grbProgres.TabStop = false;
            this.grbProgres.Text = "grbProgresTitle";
            // 
            // tlpPerform
            // 
            this.tlpPerform.ColumnCount = 1;
            this.tlpPerform.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpPerform.Controls.Add(this.tlpGroup, 0, 0);
            this.tlpPerform.Controls.Add(this.ucProgresItemsList, 0, 1);
            this.tlpPerform.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpPerform.Location = new System.Drawing.Point(3, 16);
            this.tlpPerform.Name = "tlpPerform";
            this.tlpPerform.RowCount = 2;
            this.tlpPerform.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tlpPerform.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpPerform.Size = new System.Drawing.Size(449, 220);
            this.tlpPerform.TabIndex = 0;
            // 
            // tlpGroup
            // 
            this.tlpGroup.ColumnCount = 2;
            this.tlpGroup.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpGroup.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tlpGroup.Controls.Add(this.lblCounts, 1, 0);
            this.tlpGroup.Controls.Add(this.progresBar, 0, 0);
            this.tlpGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpGroup.Location = new System.Drawing.Point(3, 3);
            this.tlpGroup.Name = "tlpGroup";
            this.tlpGroup.RowCount = 1;
            this.tlpGroup.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpGroup.Size = new System.Drawing.Size(443, 34);
            this.tlpGroup.TabIndex = 2;
            // 
            // lblCounts
            // 
            this.lblCounts.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCounts.Location = new System.Drawing.Point(366, 10);
            this.lblCounts.Name = "lblCounts";
            this.lblCounts.Size = new System.Drawing.Size(74, 13);
            this.lblCounts.TabIndex = 1;
            this.lblCounts.Text = "lblCounts";
            this.lblCounts.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // progresBar
            // 
            this.progresBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.progresBar.Location = new System.Drawing.Point(3, 5);
            this.progresBar.Name = "progresBar";
            this.progresBar.Size = new System.Drawing.Size(357, 23);
            this.progresBar.TabIndex = 0;
            // 
            // grbOptions
            // 
            this.grbOptions.Controls.Add(this.btClose);
            this.grbOptions.Controls.Add(this.btnCopy2Clipboard);
            this.grbOptions.Controls.Add(this.btnShowDetails);
            this.grbOptions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grbOptions.Location = new System.Drawing.Point(3, 248);
            this.grbOptions.Name = "grbOptions";
            this.grbOptions.Size = new System.Drawing.Size(455, 53);
            this.grbOptions.TabIndex = 1;
            this.grbOptions.TabStop = false;
            // 
            // btnCopy2Clipboard
            // 
            this.btnCopy2Clipboard.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.btnCopy2Clipboard.Location = new System.Drawing.Point(85, 19);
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
            this.btnShowDetails.Location = new System.Drawing.Point(213, 19);
            this.btnShowDetails.Name = "btnShowDetails";
            this.btnShowDetails.Size = new System.Drawing.Size(140, 23);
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
            // ucProgresItemsList
            // 
            this.ucProgresItemsList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ucProgresItemsList.Location = new System.Drawing.Point(3, 43);
            this.ucProgresItemsList.MultiSelect = false;
            this.ucProgresItemsList.Name = "ucProgresItemsList";
            this.ucProgresItemsList.Size = new System.Drawing.Size(443, 174);
            this.ucProgresItemsList.TabIndex = 3;
            // 
            // ProgresDetails
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tlpMain);
            this.Name = "ProgresDetails";
            this.Padding = new System.Windows.Forms.Padding(3);
            this.Size = new System.Drawing.Size(467, 310);
            this.tlpMain.ResumeLayout(false);
            this.grbProgres.ResumeLayout(false);
            this.tlpPerform.ResumeLayout(false);
            this.tlpGroup.ResumeLayout(false);
            this.grbOptions.ResumeLayout(false);
            this.ResumeLayout(false);

            }

        #endregion
        private System.Windows.Forms.TableLayoutPanel tlpMain;
        private System.Windows.Forms.GroupBox grbProgres;
        private System.Windows.Forms.TableLayoutPanel tlpPerform;
        private System.Windows.Forms.ProgressBar progresBar;
        private System.Windows.Forms.Label lblCounts;
        private System.Windows.Forms.TableLayoutPanel tlpGroup;
        private ProgresElementsList ucProgresItemsList;

        private System.Windows.Forms.ImageList statusSmallIconList;
        private System.Windows.Forms.GroupBox grbOptions;
        private System.Windows.Forms.Button btnShowDetails;
        private System.Windows.Forms.Button btnCopy2Clipboard;
        private System.Windows.Forms.Button btClose;
    }
    }
