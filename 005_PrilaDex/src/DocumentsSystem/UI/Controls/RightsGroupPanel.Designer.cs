namespace PrilaDex.DocumentsSystem.UI.Controls {
    using System;
    
    
    partial class RightsGroupPanel : System.Windows.Forms.UserControl {
        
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
            this.lbGroupName = new System.Windows.Forms.Label();
            this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this.pMarginBorder = new System.Windows.Forms.Panel();
            this.pMargin = new System.Windows.Forms.Panel();
            this.pHeaderBorder = new System.Windows.Forms.Panel();
            this.pHeader = new System.Windows.Forms.Panel();
            this.plusMinusButton = new PrilaDex.UI.Controls.PlusMinusSquare();
            this.tabRights = new PrilaDex.UI.Controls.CustomTableLayout();
            this.cbRight = new System.Windows.Forms.CheckBox();
            this.lblText = new System.Windows.Forms.Label();
            this.tlpMain.SuspendLayout();
            this.pMarginBorder.SuspendLayout();
            this.pHeaderBorder.SuspendLayout();
            this.pHeader.SuspendLayout();
            this.tabRights.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbGroupName
            // 
            this.lbGroupName.AutoSize = true;
            this.lbGroupName.BackColor = System.Drawing.Color.Transparent;
            this.lbGroupName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbGroupName.Location = new System.Drawing.Point(0, 0);
            this.lbGroupName.Margin = new System.Windows.Forms.Padding(0);
            this.lbGroupName.Name = "lbGroupName";
            this.lbGroupName.Padding = new System.Windows.Forms.Padding(20, 2, 0, 0);
            this.lbGroupName.Size = new System.Drawing.Size(41, 15);
            this.lbGroupName.TabIndex = 0;
            this.lbGroupName.Text = "lab";
            this.lbGroupName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tlpMain
            // 
            this.tlpMain.AutoSize = true;
            this.tlpMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpMain.ColumnCount = 2;
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 456F));
            this.tlpMain.Controls.Add(this.pMarginBorder, 0, 1);
            this.tlpMain.Controls.Add(this.pHeaderBorder, 0, 0);
            this.tlpMain.Controls.Add(this.tabRights, 1, 1);
            this.tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpMain.Location = new System.Drawing.Point(0, 0);
            this.tlpMain.Margin = new System.Windows.Forms.Padding(0);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.RowCount = 2;
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.Size = new System.Drawing.Size(476, 42);
            this.tlpMain.TabIndex = 4;
            // 
            // pMarginBorder
            // 
            this.pMarginBorder.AutoSize = true;
            this.pMarginBorder.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pMarginBorder.BackColor = System.Drawing.SystemColors.ControlDark;
            this.pMarginBorder.Controls.Add(this.pMargin);
            this.pMarginBorder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pMarginBorder.Location = new System.Drawing.Point(0, 20);
            this.pMarginBorder.Margin = new System.Windows.Forms.Padding(0);
            this.pMarginBorder.Name = "pMarginBorder";
            this.pMarginBorder.Padding = new System.Windows.Forms.Padding(0, 1, 0, 0);
            this.pMarginBorder.Size = new System.Drawing.Size(20, 22);
            this.pMarginBorder.TabIndex = 0;
            // 
            // pMargin
            // 
            this.pMargin.AutoSize = true;
            this.pMargin.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pMargin.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(182)))), ((int)(((byte)(182)))));
            this.pMargin.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pMargin.Location = new System.Drawing.Point(0, 1);
            this.pMargin.Margin = new System.Windows.Forms.Padding(0);
            this.pMargin.Name = "pMargin";
            this.pMargin.Size = new System.Drawing.Size(20, 21);
            this.pMargin.TabIndex = 2;
            // 
            // pHeaderBorder
            // 
            this.pHeaderBorder.BackColor = System.Drawing.SystemColors.ControlDark;
            this.tlpMain.SetColumnSpan(this.pHeaderBorder, 2);
            this.pHeaderBorder.Controls.Add(this.pHeader);
            this.pHeaderBorder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pHeaderBorder.Location = new System.Drawing.Point(0, 0);
            this.pHeaderBorder.Margin = new System.Windows.Forms.Padding(0);
            this.pHeaderBorder.Name = "pHeaderBorder";
            this.pHeaderBorder.Padding = new System.Windows.Forms.Padding(1, 1, 1, 0);
            this.pHeaderBorder.Size = new System.Drawing.Size(476, 20);
            this.pHeaderBorder.TabIndex = 4;
            // 
            // pHeader
            // 
            this.pHeader.AutoSize = true;
            this.pHeader.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pHeader.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.pHeader.Controls.Add(this.plusMinusButton);
            this.pHeader.Controls.Add(this.lbGroupName);
            this.pHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pHeader.Location = new System.Drawing.Point(1, 1);
            this.pHeader.Name = "pHeader";
            this.pHeader.Size = new System.Drawing.Size(474, 19);
            this.pHeader.TabIndex = 0;
            // 
            // plusMinusButton
            // 
            this.plusMinusButton.Location = new System.Drawing.Point(3, 3);
            this.plusMinusButton.Name = "plusMinusButton";
            this.plusMinusButton.Size = new System.Drawing.Size(11, 11);
            this.plusMinusButton.State = PrilaDex.UI.Controls.PlusMinusSquareState.Minus;
            this.plusMinusButton.TabIndex = 3;
            this.plusMinusButton.TabStop = false;
            this.plusMinusButton.Click += new System.EventHandler(this.plusMinusButton_Click);
            // 
            // tabRights
            // 
            this.tabRights.AutoSize = true;
            this.tabRights.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tabRights.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.tabRights.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this.tabRights.ColumnCount = 2;
            this.tabRights.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 400F));
            this.tabRights.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 92F));
            this.tabRights.Controls.Add(this.cbRight, 1, 0);
            this.tabRights.Controls.Add(this.lblText, 0, 0);
            this.tabRights.Location = new System.Drawing.Point(20, 20);
            this.tabRights.Margin = new System.Windows.Forms.Padding(0);
            this.tabRights.Name = "tabRights";
            this.tabRights.RemoveLowBorder = true;
            this.tabRights.RemoveTopBorder = false;
            this.tabRights.RowCount = 1;
            this.tabRights.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tabRights.Size = new System.Drawing.Size(456, 22);
            this.tabRights.TabIndex = 1;
            // 
            // cbRight
            // 
            this.cbRight.AutoSize = true;
            this.cbRight.Location = new System.Drawing.Point(405, 4);
            this.cbRight.Name = "cbRight";
            this.cbRight.Size = new System.Drawing.Size(15, 14);
            this.cbRight.TabIndex = 3;
            this.cbRight.UseVisualStyleBackColor = true;
            // 
            // lblText
            // 
            this.lblText.AutoSize = true;
            this.lblText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblText.Location = new System.Drawing.Point(4, 1);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(394, 20);
            this.lblText.TabIndex = 1;
            this.lblText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // RightsGroupPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tlpMain);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "RightsGroupPanel";
            this.Size = new System.Drawing.Size(476, 42);
            this.tlpMain.ResumeLayout(false);
            this.tlpMain.PerformLayout();
            this.pMarginBorder.ResumeLayout(false);
            this.pMarginBorder.PerformLayout();
            this.pHeaderBorder.ResumeLayout(false);
            this.pHeaderBorder.PerformLayout();
            this.pHeader.ResumeLayout(false);
            this.pHeader.PerformLayout();
            this.tabRights.ResumeLayout(false);
            this.tabRights.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lbGroupName;
        private PrilaDex.UI.Controls.CustomTableLayout tabRights;
        private System.Windows.Forms.Label lblText;
        private System.Windows.Forms.CheckBox cbRight;
        private PrilaDex.UI.Controls.PlusMinusSquare plusMinusButton;
        private System.Windows.Forms.TableLayoutPanel tlpMain;
        private System.Windows.Forms.Panel pHeader;
        private System.Windows.Forms.Panel pMargin;
        private System.Windows.Forms.Panel pHeaderBorder;
        private System.Windows.Forms.Panel pMarginBorder;
    }
}
