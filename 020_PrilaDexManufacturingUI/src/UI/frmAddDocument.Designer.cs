namespace PrilaDex.Manufacturing.UI.UI
{
    partial class frmAddDocument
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            FormResourceManager resources = new FormResourceManager(typeof(frmAddDocument));
            this.btnAnuluj = new DevExpress.XtraEditors.SimpleButton();
            this.btnAddFile = new DevExpress.XtraEditors.SimpleButton();
            this.btnPathFile = new DevExpress.XtraEditors.ButtonEdit();
            this.teDescriptionDoc = new DevExpress.XtraEditors.TextEdit();
            this.lcDocumentation = new DevExpress.XtraEditors.LabelControl();
            this.lcDescription = new DevExpress.XtraEditors.LabelControl();
            this.radioGroup1 = new DevExpress.XtraEditors.RadioGroup();
            this.labelControlGroup = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEditGroup = new DevExpress.XtraEditors.LookUpEdit();
            ((System.ComponentModel.ISupportInitialize)(this.btnPathFile.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teDescriptionDoc.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroup1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditGroup.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btnAnuluj
            // 
            this.btnAnuluj.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnAnuluj.Location = new System.Drawing.Point(216, 221);
            this.btnAnuluj.Name = "btnAnuluj";
            this.btnAnuluj.Size = new System.Drawing.Size(75, 23);
            this.btnAnuluj.TabIndex = 0;
            this.btnAnuluj.Text = "Anuluj";
            this.btnAnuluj.Click += new System.EventHandler(this.btnAnuluj_Click);
            // 
            // btnAddFile
            // 
            this.btnAddFile.Location = new System.Drawing.Point(135, 221);
            this.btnAddFile.Name = "btnAddFile";
            this.btnAddFile.Size = new System.Drawing.Size(75, 23);
            this.btnAddFile.TabIndex = 1;
            this.btnAddFile.Text = "Zapisz";
            this.btnAddFile.Click += new System.EventHandler(this.btnAddFile_Click);
            // 
            // btnPathFile
            // 
            this.btnPathFile.Location = new System.Drawing.Point(11, 135);
            this.btnPathFile.Name = "btnPathFile";
            this.btnPathFile.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.btnPathFile.Size = new System.Drawing.Size(279, 20);
            this.btnPathFile.TabIndex = 2;
            this.btnPathFile.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.btnPathFile_ButtonClick);
            // 
            // teDescriptionDoc
            // 
            this.teDescriptionDoc.Location = new System.Drawing.Point(11, 180);
            this.teDescriptionDoc.Name = "teDescriptionDoc";
            this.teDescriptionDoc.Size = new System.Drawing.Size(278, 20);
            this.teDescriptionDoc.TabIndex = 3;
            // 
            // lcDocumentation
            // 
            this.lcDocumentation.Location = new System.Drawing.Point(11, 118);
            this.lcDocumentation.Name = "lcDocumentation";
            this.lcDocumentation.Size = new System.Drawing.Size(75, 13);
            this.lcDocumentation.TabIndex = 5;
            this.lcDocumentation.Text = "Lokalizacja pliku";
            // 
            // lcDescription
            // 
            this.lcDescription.Location = new System.Drawing.Point(12, 161);
            this.lcDescription.Name = "lcDescription";
            this.lcDescription.Size = new System.Drawing.Size(21, 13);
            this.lcDescription.TabIndex = 6;
            this.lcDescription.Text = "Opis";
            // 
            // radioGroup1
            // 
            this.radioGroup1.Location = new System.Drawing.Point(11, 2);
            this.radioGroup1.Name = "radioGroup1";
            this.radioGroup1.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Zapisz plik do bazy"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Wskazanie na plik (link)")});
            this.radioGroup1.Size = new System.Drawing.Size(279, 65);
            this.radioGroup1.TabIndex = 9;
            // 
            // labelControlGroup
            // 
            this.labelControlGroup.Location = new System.Drawing.Point(12, 73);
            this.labelControlGroup.Name = "labelControlGroup";
            this.labelControlGroup.Size = new System.Drawing.Size(36, 13);
            this.labelControlGroup.TabIndex = 10;
            this.labelControlGroup.Text = "Katalog";
            // 
            // comboBoxEditGroup
            // 
            this.comboBoxEditGroup.Location = new System.Drawing.Point(11, 92);
            this.comboBoxEditGroup.Name = "comboBoxEditGroup";
            this.comboBoxEditGroup.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEditGroup.Properties.NullText = "";
            this.comboBoxEditGroup.Properties.PopupSizeable = false;
            this.comboBoxEditGroup.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
            this.comboBoxEditGroup.Size = new System.Drawing.Size(278, 20);
            this.comboBoxEditGroup.TabIndex = 11;
            // 
            // frmAddDocument
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnAnuluj;
            this.ClientSize = new System.Drawing.Size(305, 258);
            this.Controls.Add(this.labelControlGroup);
            this.Controls.Add(this.radioGroup1);
            this.Controls.Add(this.lcDescription);
            this.Controls.Add(this.lcDocumentation);
            this.Controls.Add(this.teDescriptionDoc);
            this.Controls.Add(this.btnPathFile);
            this.Controls.Add(this.btnAddFile);
            this.Controls.Add(this.btnAnuluj);
            this.Controls.Add(this.comboBoxEditGroup);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmAddDocument";
            this.Text = "Wybierz plik";
            this.Load += new System.EventHandler(this.frmAddDocument_Load);
            ((System.ComponentModel.ISupportInitialize)(this.btnPathFile.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teDescriptionDoc.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroup1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditGroup.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public DevExpress.XtraEditors.SimpleButton btnAnuluj;
        public DevExpress.XtraEditors.SimpleButton btnAddFile;
        public DevExpress.XtraEditors.ButtonEdit btnPathFile;
        public DevExpress.XtraEditors.TextEdit teDescriptionDoc;
        public DevExpress.XtraEditors.LabelControl lcDocumentation;
        public DevExpress.XtraEditors.LabelControl lcDescription;
        public DevExpress.XtraEditors.RadioGroup radioGroup1;
        public DevExpress.XtraEditors.LabelControl labelControlGroup;
        public DevExpress.XtraEditors.LookUpEdit comboBoxEditGroup;
    }
}
