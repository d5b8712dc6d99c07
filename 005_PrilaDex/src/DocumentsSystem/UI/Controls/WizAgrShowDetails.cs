/*
 * Shows two label pairs in a two-row table: a caption with a signed count, and a rejected caption
 * with its count. Callers write the counts through set-only properties, which turn the integer
 * into the label text. Both counts start as "0".
 */
#region using...

using System.Windows.Forms;
using PrilaDex.Tools;
using Symfonia.Common.Defs;
using Symfonia.Common.Users;

#endregion

namespace PrilaDex.DocumentsSystem.UI.Controls
{
  public class WizAgrShowDetails : UserControl
  {
    private Label lblSign;
    private Label lblNotSign;
    private Label lblSignCount;
    private Label lblNotSignCount;
    private TableLayoutPanel tableLayoutPanel1;
    private System.ComponentModel.IContainer components = null;
    public WizAgrShowDetails()
    {
            InitializeComponent();
        }

    /// <summary>
    /// Replaces only the first-row caption; the rejected caption keeps its designer text.
    /// </summary>
    public WizAgrShowDetails(string label)
    {
      InitializeComponent();
      lblSign.Text = label;
    }

    public int SignCount
    {
      set
      {
        lblSignCount.Text = $@"{value}";
      }
    }

    public int NotSignCount
    {
      set
      {
        lblNotSignCount.Text = $@"{value}";
      }
    }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    private void InitializeComponent()
    {
      lblSign = new Label();
      lblNotSign = new Label();
      lblSignCount = new Label();
      lblNotSignCount = new Label();
      tableLayoutPanel1 = new TableLayoutPanel();
      tableLayoutPanel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // lblSign
      // 
      lblSign.Anchor = AnchorStyles.Left;
      lblSign.AutoSize = true;
      lblSign.Location = new System.Drawing.Point(3, 7);
      lblSign.Name = "lblSign";
      lblSign.Size = new System.Drawing.Size(100, 13);
      lblSign.TabIndex = 0;
      lblSign.Text = "Podpisywanie w tle:";
      // 
      // lblNotSign
      // 
      lblNotSign.Anchor = AnchorStyles.Left;
      lblNotSign.AutoSize = true;
      lblNotSign.Location = new System.Drawing.Point(3, 34);
      lblNotSign.Name = "lblNotSign";
			lblNotSign.Size = new System.Drawing.Size(62, 13);
			lblNotSign.TabIndex = 1;
			lblNotSign.Text = "Odrzucono:";
			// 
			// lblSignCount
			// 
			this.lblSignCount.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.lblSignCount.AutoSize = true;
      lblSignCount.Location = new System.Drawing.Point(148, 7);
      lblSignCount.Name = "lblSignCount";
      lblSignCount.Size = new System.Drawing.Size(13, 13);
      lblSignCount.TabIndex = 2;
      lblSignCount.Text = "0";
      lblSignCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // lblNotSignCount
      // 
      lblNotSignCount.Anchor = System.Windows.Forms.AnchorStyles.Right;
      lblNotSignCount.AutoSize = true;
      lblNotSignCount.Location = new System.Drawing.Point(148, 34);
      lblNotSignCount.Name = "lblNotSignCount";
			lblNotSignCount.Size = new System.Drawing.Size(13, 13);
			lblNotSignCount.TabIndex = 3;
			lblNotSignCount.Text = "0";
			lblNotSignCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 2;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 73.78049F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 26.21951F));
			this.tableLayoutPanel1.Controls.Add(this.lblSign, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.lblSignCount, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.lblNotSignCount, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this.lblNotSign, 0, 1);
			this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 3);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 2;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(164, 55);
			this.tableLayoutPanel1.TabIndex = 4;
			// 
			// WizAgrShowDetails
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Name = "WizAgrShowDetails";
			this.Size = new System.Drawing.Size(457, 150);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);

    }
  }
}
