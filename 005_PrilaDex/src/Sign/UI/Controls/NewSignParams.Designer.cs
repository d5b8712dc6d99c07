namespace PrilaDex.Sign.UI.Controls
{
    partial class NewSignParams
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.grpMain = new System.Windows.Forms.GroupBox();
            this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this.pnlPerson = new System.Windows.Forms.Panel();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.lblName = new System.Windows.Forms.Label();
            this.cb_Person = new PrilaDex.UI.Controls.ListedComboBox();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.grpMain.SuspendLayout();
            this.tlpMain.SuspendLayout();
            this.pnlPerson.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // grpMain
            // 
            this.grpMain.Controls.Add(this.tlpMain);
            this.grpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpMain.Location = new System.Drawing.Point(0, 0);
            this.grpMain.Margin = new System.Windows.Forms.Padding(12);
            this.grpMain.Name = "grpMain";
            this.grpMain.Padding = new System.Windows.Forms.Padding(12);
            this.grpMain.Size = new System.Drawing.Size(762, 366);
            this.grpMain.TabIndex = 0;
            this.grpMain.TabStop = false;
            this.grpMain.Text = "groupBox1";
            // 
            // tlpMain
            // 
            this.tlpMain.ColumnCount = 1;
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMain.Controls.Add(this.pnlMain, 0, 1);
            this.tlpMain.Controls.Add(this.pnlPerson, 0, 0);
            this.tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpMain.Location = new System.Drawing.Point(12, 25);
            this.tlpMain.Margin = new System.Windows.Forms.Padding(0);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.RowCount = 2;
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMain.Size = new System.Drawing.Size(738, 329);
            this.tlpMain.TabIndex = 0;
            // 
            // pnlPerson
            // 
            this.pnlPerson.Controls.Add(this.cb_Person);
            this.pnlPerson.Controls.Add(this.lblName);
            this.pnlPerson.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlPerson.Location = new System.Drawing.Point(0, 0);
            this.pnlPerson.Margin = new System.Windows.Forms.Padding(0);
            this.pnlPerson.Name = "pnlPerson";
            this.pnlPerson.Size = new System.Drawing.Size(738, 27);
            this.pnlPerson.TabIndex = 0;
            // 
            // pnlMain
            // 
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 27);
            this.pnlMain.Margin = new System.Windows.Forms.Padding(0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(738, 302);
            this.pnlMain.TabIndex = 2;
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblName.Location = new System.Drawing.Point(2, 6);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(47, 13);
            this.lblName.TabIndex = 17;
            this.lblName.Text = "Osoba:";
            // 
            // cb_Person
            // 
            this.cb_Person.Location = new System.Drawing.Point(78, 3);
            this.cb_Person.Margin = new System.Windows.Forms.Padding(0);
            this.cb_Person.Name = "cb_Person";
            this.cb_Person.SelectedElement = null;
            this.cb_Person.Size = new System.Drawing.Size(335, 21);
            this.cb_Person.TabIndex = 18;
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // NewSignParams
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpMain);
            this.Name = "NewSignParams";
            this.Size = new System.Drawing.Size(762, 366);
            this.grpMain.ResumeLayout(false);
            this.tlpMain.ResumeLayout(false);
            this.pnlPerson.ResumeLayout(false);
            this.pnlPerson.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox grpMain;
        private System.Windows.Forms.TableLayoutPanel tlpMain;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.Panel pnlPerson;
        private System.Windows.Forms.Label lblName;
        private PrilaDex.UI.Controls.ListedComboBox cb_Person;
        private System.Windows.Forms.ErrorProvider errorProvider;
    }
}
