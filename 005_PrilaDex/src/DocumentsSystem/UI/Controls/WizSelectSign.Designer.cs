namespace PrilaDex.DocumentsSystem.UI.Controls
{
	partial class WizSelectSign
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
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.grpSelection = new System.Windows.Forms.GroupBox();
			this.rbData = new System.Windows.Forms.RadioButton();
			this.rbVisualisation = new System.Windows.Forms.RadioButton();
			this.rbVisOrData = new System.Windows.Forms.RadioButton();
			this.grpMain = new System.Windows.Forms.GroupBox();
			this.cbx_Stamp = new PrilaDex.UI.Controls.ListedComboBox();
			this.errProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.tableLayoutPanel1.SuspendLayout();
			this.grpSelection.SuspendLayout();
			this.grpMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.errProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 1;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Controls.Add(this.grpMain, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.grpSelection, 0, 1);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 2;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 30F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 70F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(600, 241);
			this.tableLayoutPanel1.TabIndex = 1;
			// 
			// grpMain
			// 
			this.grpMain.Controls.Add(this.cbx_Stamp);
			this.grpMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grpMain.Location = new System.Drawing.Point(0, 0);
			this.grpMain.Name = "grpMain";
			this.grpMain.Size = new System.Drawing.Size(259, 65);
			this.grpMain.TabIndex = 0;
			this.grpMain.TabStop = false;
			this.grpMain.Text = "Wybierz e-Pieczęć";
			// 
			// grpSelection
			// 
			this.grpSelection.Controls.Add(this.rbData);
			this.grpSelection.Controls.Add(this.rbVisualisation);
			this.grpSelection.Controls.Add(this.rbVisOrData);
			this.grpSelection.Dock = System.Windows.Forms.DockStyle.Top;
			this.grpSelection.Location = new System.Drawing.Point(0, 0);
			this.grpSelection.Name = "grpSelection";
			this.grpSelection.Size = new System.Drawing.Size(259, 95);
			this.grpSelection.TabIndex = 0;
			this.grpSelection.TabStop = false;
			this.grpSelection.Text = "Wybierz typ załącznika do podpisania";
			// 
			// rbData
			// 
			this.rbData.AutoSize = true;
			this.rbData.Location = new System.Drawing.Point(8, 40);
			this.rbData.Name = "rbData";
			this.rbData.Size = new System.Drawing.Size(14, 13);
			this.rbData.TabIndex = 1;
			this.rbData.TabStop = true;
			this.rbData.CheckedChanged += new System.EventHandler(this.rbSelection_CheckedChanged);
			// 
			// rbVisualisation
			// 
			this.rbVisualisation.AutoSize = true;
			this.rbVisualisation.Location = new System.Drawing.Point(8, 20);
			this.rbVisualisation.Name = "rbVisualisation";
			this.rbVisualisation.Size = new System.Drawing.Size(14, 13);
			this.rbVisualisation.TabIndex = 2;
			this.rbVisualisation.TabStop = true;
			this.rbVisualisation.CheckedChanged += new System.EventHandler(this.rbSelection_CheckedChanged);
			// 
			// rbVisOrData
			// 
			this.rbVisOrData.AutoSize = true;
			this.rbVisOrData.Location = new System.Drawing.Point(8, 60);
			this.rbVisOrData.Name = "rbVisOrData";
			this.rbVisOrData.Size = new System.Drawing.Size(14, 13);
			this.rbVisOrData.TabIndex = 3;
			this.rbVisOrData.TabStop = true;
			this.rbVisOrData.CheckedChanged += new System.EventHandler(this.rbSelection_CheckedChanged);
			// 
			// cbx_Stamp
			// 
			this.cbx_Stamp.Location = new System.Drawing.Point(17, 28);
			this.cbx_Stamp.Margin = new System.Windows.Forms.Padding(0);
			this.cbx_Stamp.Name = "cbx_Stamp";
			this.cbx_Stamp.SelectedElement = null;
			this.cbx_Stamp.Size = new System.Drawing.Size(234, 21);
			this.cbx_Stamp.TabIndex = 0;
			// 
			// errProvider
			// 
			this.errProvider.ContainerControl = this;
			// 
			// WizSelectSign
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Name = "WizSelectSign";
			this.Size = new System.Drawing.Size(259, 148);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.grpSelection.ResumeLayout(false);
			this.grpMain.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.errProvider)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.GroupBox grpMain;
		private PrilaDex.UI.Controls.ListedComboBox cbx_Stamp;
		private System.Windows.Forms.ErrorProvider errProvider;
		private System.Windows.Forms.GroupBox grpSelection;
		private System.Windows.Forms.RadioButton rbData;
		private System.Windows.Forms.RadioButton rbVisualisation;
		private System.Windows.Forms.RadioButton rbVisOrData;
	}
}
