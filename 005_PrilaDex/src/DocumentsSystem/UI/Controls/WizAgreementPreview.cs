/*
 * Shows agreement text in an RTF preview control and exposes the print and sign choices.
 * SetAgreementDetails loads the text, and the text properties, CreatePdfFile and Preview all go
 * through the same editor, so they act on whatever was last loaded.
 */
using System.ComponentModel;
using System.Windows.Forms;

using Symfonia.Common;

using PrilaDex.Tools;
using PrilaDex.UI;
using PrilaDex.UI.Controls;

using PrilaDex.DocumentsSystem.UI.Plugins;

namespace PrilaDex.DocumentsSystem.UI.Controls
{
    /// <summary>
    /// Kontrolka do Wizardu umowa z firmą wysyłkową - podgląd
    /// </summary>
    public class WizAgreementPreview : UserControl
    {
        #region Inicjalizacja

        /// <summary>
        /// konstruktor
        /// </summary>
        public WizAgreementPreview()
        {
            InitializeComponent();

            grpPreview.Text = TextResources.grpPreview;
            grpOptions.Text = TextResources.grpOptions;
            // Signing is disabled only when there is no current person and the stamp-signing
            // parameter is off; an error while reading the parameter counts as off.
            if (CommonDataService.CurrentPerson == null)
            {
                bool boolValue = false;
                if (ParametersService.GetBoolParameterValue(ParametersFuncionality.EDF_UseStampsForSigning, out boolValue).Error)
                    boolValue = false;
                if (!boolValue)
                {
                    chbSign.Enabled = false;
                }
            }
            chbPrint.Text = TextResources.chbPrint;
            chbSign.Text = TextResources.chbSign;
        }

        #endregion

        #region Metody publiczne

        /// <summary>
        /// Ustawia zawartość umowy
        /// </summary>
        public void SetAgreementDetails(string agreementText)
        {
            // The text is assigned as RTF; AgreementTextString reads the same content back as
            // plain text.
            ctrlEditor.RtfText = agreementText;
        }

        /// <summary>
        /// Tworzy plik z umową w formacie PDF
        /// </summary>
        public string CreatePdfFile() => ctrlEditor.CreatePdfFile();

        /// <summary>
        /// Podglądanie umowy
        /// </summary>
        public void Preview()
        {
            ctrlEditor.Preview();
        }

        #endregion

        #region Properties
        /// <summary>
        /// Tekst umowy w formacie rtf
        /// </summary>
        public string AgreementTextRTF
        {
            get { return ctrlEditor.RtfText; }
        }

        /// <summary>
        /// Tekst umowy w formacie string
        /// </summary>
        public string AgreementTextString
        {
            // Plain-text form of the content held by the editor, as opposed to the RTF markup
            // returned by AgreementTextRTF.
            get { return ctrlEditor.PlainText; }
        }

        /// <summary>
        /// Czy wydrukować umowę
        /// </summary>
        public bool Print
        {
            get { return chbPrint.Checked; }
        }

        /// <summary>
        /// Czy wyśleć podpisaną umowę
        /// </summary>
        public bool Sign
        {
            // The box starts unchecked, so when the constructor disables it this stays false
            // unless it is checked elsewhere.
            get { return chbSign.Checked; }
        }

        #endregion
        #region Metody chronione

        /// <summary>
        /// Zwalnianie zasobów
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit dispose.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Kod wygenerowany przez Projektanta formularzy systemu Windows

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WizAgreementPreview));
            this.grpPreview = new System.Windows.Forms.GroupBox();
            this.grpOptions = new System.Windows.Forms.GroupBox();
            this.chbSign = new System.Windows.Forms.CheckBox();
            this.chbPrint = new System.Windows.Forms.CheckBox();
            this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this.ctrlEditor = new PrilaDex.UI.Controls.RTPreview();
            this.grpPreview.SuspendLayout();
            this.grpOptions.SuspendLayout();
            this.tlpMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpPreview
            // 
            this.grpPreview.AutoSize = true;
            this.grpPreview.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.grpPreview.Controls.Add(this.ctrlEditor);
            this.grpPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpPreview.Location = new System.Drawing.Point(3, 3);
            this.grpPreview.Name = "grpPreview";
            this.grpPreview.Size = new System.Drawing.Size(756, 255);
            this.grpPreview.TabIndex = 0;
            this.grpPreview.TabStop = false;
            this.grpPreview.Text = "grpPreview";
            // 
            // grpOptions
            // 
            this.grpOptions.Controls.Add(this.chbSign);
            this.grpOptions.Controls.Add(this.chbPrint);
            this.grpOptions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpOptions.Location = new System.Drawing.Point(3, 264);
            this.grpOptions.Name = "grpOptions";
            this.grpOptions.Size = new System.Drawing.Size(756, 99);
            this.grpOptions.TabIndex = 1;
            this.grpOptions.TabStop = false;
            this.grpOptions.Text = "grpOptions";
            // 
            // chbSign
            // 
            this.chbSign.AutoSize = true;
            this.chbSign.Location = new System.Drawing.Point(15, 42);
            this.chbSign.Name = "chbSign";
            this.chbSign.Size = new System.Drawing.Size(65, 17);
            this.chbSign.TabIndex = 2;
            this.chbSign.Text = "chbSign";
            this.chbSign.UseVisualStyleBackColor = true;
            // 
            // chbPrint
            // 
            this.chbPrint.AutoSize = true;
            this.chbPrint.Location = new System.Drawing.Point(15, 19);
            this.chbPrint.Name = "chbPrint";
            this.chbPrint.Size = new System.Drawing.Size(65, 17);
            this.chbPrint.TabIndex = 1;
            this.chbPrint.Text = "chbPrint";
            this.chbPrint.UseVisualStyleBackColor = true;
            // 
            // tlpMain
            // 
            this.tlpMain.AutoSize = true;
            this.tlpMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpMain.ColumnCount = 1;
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 48F));
            this.tlpMain.Controls.Add(this.grpPreview, 0, 0);
            this.tlpMain.Controls.Add(this.grpOptions, 0, 1);
            this.tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpMain.Location = new System.Drawing.Point(0, 0);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.RowCount = 2;
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 71.31148F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 28.68852F));
            this.tlpMain.Size = new System.Drawing.Size(762, 366);
            this.tlpMain.TabIndex = 2;
            // 
            // ctrlEditor
            // 
            this.ctrlEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctrlEditor.Location = new System.Drawing.Point(3, 16);
            this.ctrlEditor.Name = "ctrlEditor";
            this.ctrlEditor.RtfText = resources.GetString("ctrlEditor.RtfText");
            this.ctrlEditor.Size = new System.Drawing.Size(750, 236);
            this.ctrlEditor.TabIndex = 0;
            // 
            // WizAgreementPreview
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tlpMain);
            this.Name = "WizAgreementPreview";
            this.Size = new System.Drawing.Size(762, 366);
            this.grpPreview.ResumeLayout(false);
            this.grpOptions.ResumeLayout(false);
            this.grpOptions.PerformLayout();
            this.tlpMain.ResumeLayout(false);
            this.tlpMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private GroupBox grpPreview;
        private GroupBox grpOptions;
        private CheckBox chbSign;
        private CheckBox chbPrint;
        private TableLayoutPanel tlpMain;
        /// <summary>
        /// Shows RTF text from the form's resources until SetAgreementDetails replaces it.
        /// </summary>
        private RTPreview ctrlEditor;

        #endregion
    }
}
