/*
 * Shows the details of one JpkReport in a Windows Forms panel. The report reaches the controls
 * through a BindingSource, and setting Document also works out the status text and whether the two
 * metadata rows are shown. The path button lets the user pick a replacement XML file. Its header
 * is read with JpkReadersGroup and compared with the current report, and the result is one of
 * three outcomes: the file is swapped straight away, the user is asked to confirm, or the swap is
 * refused. The swap itself is done by the callback passed to the constructor.
 */
using PrilaDex.JPK.ApplicationLayer;
using PrilaDex.JPK.ApplicationLayer.Domain;
using PrilaDex.Documents;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PrilaDex.DocumentsSystem.BO;

namespace PrilaDex.DocumentsSystem.UI.Controls.DocTypesDetails
{
    public class PageJpkReportPanelControl : UserControl
    {
        /// <summary>
        /// Receives the full path of the chosen file; afterwards the link box is refilled from
        /// report.HyperLink, so what it shows depends on what this callback stores.
        /// </summary>
        private Action<string> changeHyperLink;
        private BindingSource jpkReportBindingSource;
        private TextBox jpkStatusTextBox;
        private GroupBox groupBox2;
        private TextBox jpkSentDateTextBox;
        private TextBox jpkCreatedDateTextBox;
        private TableLayoutPanel jpkTableLayoutPanelReport;
        private TableLayoutPanel jpkLinkTableLayoutPanel;
        private Label jpkStatusLabel;
        private Label jpkModuleLabel;
        private Label jpkLinkLabel;
        private Label jpkCreatedDateLabel;
        private Label jpkSentDateLabel;
        private TextBox jpkModuleTextBox;
        private TextBox jpkLinkTextBox;
        private DevExpress.XtraEditors.SimpleButton PathButton;
        private Label jpkReferenceLabel;
        private TextBox jpkReferenceTextBox;
        private Label jpkMetadataLinkLabel;
        private TextBox jpkMetadataLinkTextBox;
        private Label jpkAuthorizationLabel;
        private TextBox jpkAuthorizationTextBox;
        private TextBox jpkSignedMetadataLinkTextBox;
        private Label jpkSignedMetadataLinkLabel;
        private ToolTip toolTip;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The Format handler can only be attached after InitializeComponent, because the
        /// Authorization binding, the single binding on that text box and therefore index 0, is
        /// created there.
        /// </summary>
        public PageJpkReportPanelControl(Action<string> changeHyperLink)
        {
            InitializeComponent();
            this.changeHyperLink = changeHyperLink;
            jpkAuthorizationTextBox.DataBindings[0].Format += new ConvertEventHandler(AuthorizationToString);
        }

        /// <summary>
        /// The getter returns null when no report is bound; the setter ignores null and
        /// non-JpkReport values, so the previously bound report stays on screen.
        /// </summary>
        public PrilaDex.Documents.IDocument Document
        {
            get => jpkReportBindingSource.DataSource as JpkReport;
            set
            {
                if (value != null && value is JpkReport report)
                {
                    jpkReportBindingSource.DataSource = value;
                    UpdateDeclaration();
                }
            }
        }

        /// <summary>
        /// Status priority: a positive ErrorCode first, then confirmed, then sent, then any
        /// non-blank ErrorDescription, and finally the base Document description.
        /// </summary>
        private void UpdateDeclaration()
        {
            this.SuspendLayout();

            JpkReport report = Document as JpkReport;

            if (report != null)
            {
                if (report.ErrorCode > 0)
                {
                    // Codes of 100 or more are prefixed, e.g. ErrorCode 120 with description "X"
                    // shows "120 - X"; code 5 shows only "X".
                    jpkStatusTextBox.Text = report.ErrorCode >= 100 ? $"{report.ErrorCode} - {report.ErrorDescription}" : report.ErrorDescription;
                }
                else if (report.IsConfirmed)
                    jpkStatusTextBox.Text = "Deklaracja zaakceptowana.";
                else if (report.IsSent)
                    jpkStatusTextBox.Text = "Deklaracja wysłana.";
                else if (!string.IsNullOrWhiteSpace(report.ErrorDescription))
                    jpkStatusTextBox.Text = report.ErrorDescription;
                else
                    jpkStatusTextBox.Text = ((PrilaDex.DocumentsSystem.Document)report).Description;

                // The status box is a single line, so the tooltip carries the full text when it is
                // cut off.
                toolTip.SetToolTip(jpkStatusTextBox, jpkStatusTextBox.Text);

                //dostosowanie widoczności metadanych
                if (string.IsNullOrEmpty(report.MetadataHyperLink))
                {
                    // Row 2 holds the metadata label and box; height 0 collapses the whole row,
                    // and 25 restores it.
                    jpkTableLayoutPanelReport.RowStyles[2].Height = 0;
                    jpkMetadataLinkTextBox.Visible = false;
                }
                else
                {
                    jpkTableLayoutPanelReport.RowStyles[2].Height = 25;
                    jpkMetadataLinkTextBox.Visible = true;
                }

                if (string.IsNullOrEmpty(report.SignedMetadataHyperLink))
                {
                    // Row 3 holds the signed-metadata row and is collapsed or restored the same
                    // way as row 2.
                    jpkTableLayoutPanelReport.RowStyles[3].Height = 0;
                    jpkSignedMetadataLinkTextBox.Visible = false;
                }
                else
                {
                    jpkTableLayoutPanelReport.RowStyles[3].Height = 25;
                    jpkSignedMetadataLinkTextBox.Visible = true;
                }
            }

            this.ResumeLayout();
        }

        private void PathButton_Click(object sender, System.EventArgs e)
        {
            if (changeHyperLink == null)
            {
                Messenger.ShowError("Akcja wyboru dokumentu nie została określona.");
                return;
            }

            JpkReport report = (JpkReport)Document;
            string reportFileName = Path.GetFileName(report.HyperLink);

            OpenFileDialog openDlg = new OpenFileDialog();
            openDlg.Title = "Wybierz plik";
            // The second filter entry matches only the current file name, which helps the user
            // find the same-named file in another folder.
            openDlg.Filter = $"Pliki xml (*.xml)|*.xml|Plik ({reportFileName})|{reportFileName}";
            openDlg.InitialDirectory = Path.GetDirectoryName(report.HyperLink);
            openDlg.FileName = reportFileName;
            openDlg.Multiselect = false;
            openDlg.CheckFileExists = true;
            openDlg.CheckPathExists = true;

            if (openDlg.ShowDialog(this) == DialogResult.OK)
            {
                string returnedErrorList = string.Empty;
                var reader = new JpkReadersGroup();
                var rec = reader.ReadJpkFileInfo(openDlg.FileName);

                try
                {
                    // An empty result means every compared field matches, so the swap happens
                    // without asking.
                    returnedErrorList = returnErrorList(rec, report, reportFileName, openDlg);

                    if (returnedErrorList == string.Empty)
                        changeHyperLinkProc(openDlg, report);
                    else
                    {
                        // A file name or NIP mismatch is blocking: only an error box is shown and
                        // nothing is changed. Any other mismatch can be accepted with OK.
                        if (!returnedErrorList.Contains("Nazwa wskazanego pliku jest niezgodna") && !returnedErrorList.Contains("NIP podmiotu"))
                        {
                            DialogResult dr = MessageBox.Show(returnedErrorList, "Ostrzeżenie o niezgodności plików", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                            if (dr == DialogResult.OK)
                                changeHyperLinkProc(openDlg, report);
                        }
                        else
                            MessageBox.Show(returnedErrorList, "Błąd niezgodności plików", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                catch (Exception ex)
                {
                    Messenger.ShowError(ex);
                }
            }
        }

        private void changeHyperLinkProc(OpenFileDialog openDlg, JpkReport report)
        {
            changeHyperLink(openDlg.FileName);
            jpkLinkTextBox.Text = report.HyperLink;
        }

        /// <summary>
        /// Builds the warning text by appending one line per mismatching field to a fixed header;
        /// if nothing was appended, it returns an empty string.
        /// </summary>
        private string returnErrorList(JpkReportRecord rec, JpkReport report, string reportFileName, OpenFileDialog openDlg)
        {
            string headerInfo = "\nDane we wskazanym pliku muszą być zgodne z bieżącym raportem JPK.\nNajprawdopodobniej wskazałeś inny plik.";
            string s = headerInfo;

            if (reportFileName != Path.GetFileName(openDlg.FileName))
                s += "\nNazwa wskazanego pliku jest niezgodna.";
            if (rec == null)
                s += "\nWskazany plik nie jest raportem JPK.";
            // Prefix match, not equality: a report form code "ABC1" accepts a file whose code is
            // "ABC".
            if (!report.FormCode.StartsWith(rec.FormCode))
                s += "\nWskazany plik ma niezgodny 'Kod formularza'.";
            if (report.SubmittingPurpose != rec.SubmittingPurpose)
                s += "\nWskazany plik ma niezgodną wartość pola 'Cel złożenia Raportu JPK'.";
            if (report.CreatedDate != rec.CreatedDate)
                s += "\nWskazany plik ma niezgodną wartość pola 'Data utworzenia Raportu JPK'.";
            if (report.FromDate != rec.FromDate)
                s += "\nWskazany plik ma niezgodną wartość pola 'Początku okresu, za który został złożony'.";
            if (report.ToDate != rec.ToDate)
                s += "\nWskazany plik ma niezgodną wartość pola 'Końca okresu, za który został złożony'.";

            if (report.TaxPayerNip != rec.TaxPayerNip)
                s += "\nWskazany plik ma niezgodną wartość pola 'NIP podmiotu'.";

            if (report.TaxPayerName != rec.TaxPayerName)
                s += "\nWskazany plik ma niezgodną wartość pola 'Nazwa podmiotu'.";

            // The closing question is added only when the swap is allowed, and the caller tests
            // for the same two phrases to decide between a confirmation box and an error box.
            if (s == headerInfo)
                s = string.Empty;
            else if (!s.Contains("Nazwa wskazanego pliku jest niezgodna") && !s.Contains("NIP podmiotu"))
                s += "\nCzy mimo różnic chcesz wykonać podmianę plików?";

            return s;
        }

        /// <summary>
        /// Turns the bound authorization value, an AuthorizationType member name as text, into a
        /// display label. It acts only when the target type is string.
        /// </summary>
        private void AuthorizationToString(object sender, ConvertEventArgs cevent)
        {
            if (cevent.DesiredType != typeof(string)) return;

            AuthorizationType type = AuthorizationType.Unknown;

            try
            {
                // A null or empty value keeps Unknown, which displays as an empty string.
                if (!string.IsNullOrEmpty((string)cevent?.Value))
                {
                    type = (AuthorizationType)Enum.Parse(typeof(AuthorizationType), (string)cevent.Value);
                }
            }
            catch
            {
                // A value that is not a string or not a member name leaves cevent.Value unchanged,
                // so the raw value is displayed.
                return;
            }


            switch (type)
            {
                case AuthorizationType.Unknown:
                    cevent.Value = string.Empty;
                    break;

                case AuthorizationType.DigitalSignature:
                    cevent.Value = "Podpis kwalifikowany";
                    break;

                case AuthorizationType.TrustedProfile:
                    cevent.Value = "Dane autoryzacyjne";
                    break;

                case AuthorizationType.ePUAP:
                    cevent.Value = "ePUAP";
                    break;

                // Reached by any enum member without its own case, which then displays as "???".
                default:
                    cevent.Value = "???";
                    break;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components owns the binding source and the tooltip, so both are disposed here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout and bindings; each binding's data member must match a JpkReport property name,
        /// and rows 2 and 3 of jpkTableLayoutPanelReport must stay the metadata rows that
        /// UpdateDeclaration resizes.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.jpkReportBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.jpkStatusTextBox = new System.Windows.Forms.TextBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.jpkTableLayoutPanelReport = new System.Windows.Forms.TableLayoutPanel();
            this.jpkLinkTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.jpkLinkTextBox = new System.Windows.Forms.TextBox();
            this.PathButton = new DevExpress.XtraEditors.SimpleButton();
            this.jpkModuleLabel = new System.Windows.Forms.Label();
            this.jpkLinkLabel = new System.Windows.Forms.Label();
            this.jpkMetadataLinkLabel = new System.Windows.Forms.Label();
            this.jpkSignedMetadataLinkLabel = new System.Windows.Forms.Label();
            this.jpkCreatedDateLabel = new System.Windows.Forms.Label();
            this.jpkSentDateLabel = new System.Windows.Forms.Label();
            this.jpkStatusLabel = new System.Windows.Forms.Label();
            this.jpkReferenceLabel = new System.Windows.Forms.Label();
            this.jpkAuthorizationLabel = new System.Windows.Forms.Label();
            this.jpkModuleTextBox = new System.Windows.Forms.TextBox();
            this.jpkMetadataLinkTextBox = new System.Windows.Forms.TextBox();
            this.jpkSignedMetadataLinkTextBox = new System.Windows.Forms.TextBox();
            this.jpkCreatedDateTextBox = new System.Windows.Forms.TextBox();
            this.jpkSentDateTextBox = new System.Windows.Forms.TextBox();
            this.jpkReferenceTextBox = new System.Windows.Forms.TextBox();
            this.jpkAuthorizationTextBox = new System.Windows.Forms.TextBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.jpkReportBindingSource)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.jpkTableLayoutPanelReport.SuspendLayout();
            this.jpkLinkTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // jpkStatusTextBox
            // 
            this.jpkStatusTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.jpkStatusTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.jpkStatusTextBox.Location = new System.Drawing.Point(164, 195);
            this.jpkStatusTextBox.Margin = new System.Windows.Forms.Padding(4, 7, 13, 4);
            this.jpkStatusTextBox.Name = "jpkStatusTextBox";
            this.jpkStatusTextBox.ReadOnly = true;
            this.jpkStatusTextBox.Size = new System.Drawing.Size(1544, 15);
            this.jpkStatusTextBox.TabIndex = 9;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.jpkTableLayoutPanelReport);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox2.Location = new System.Drawing.Point(0, 0);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox2.Size = new System.Drawing.Size(1729, 336);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Raport";
            // 
            // jpkTableLayoutPanelReport
            // 
            this.jpkTableLayoutPanelReport.AutoSize = true;
            this.jpkTableLayoutPanelReport.ColumnCount = 2;
            this.jpkTableLayoutPanelReport.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 160F));
            this.jpkTableLayoutPanelReport.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.jpkTableLayoutPanelReport.Controls.Add(this.jpkLinkTableLayoutPanel, 1, 1);
            this.jpkTableLayoutPanelReport.Controls.Add(this.jpkModuleLabel, 0, 0);
            this.jpkTableLayoutPanelReport.Controls.Add(this.jpkLinkLabel, 0, 1);
            this.jpkTableLayoutPanelReport.Controls.Add(this.jpkMetadataLinkLabel, 0, 2);
            this.jpkTableLayoutPanelReport.Controls.Add(this.jpkSignedMetadataLinkLabel, 0, 3);
            this.jpkTableLayoutPanelReport.Controls.Add(this.jpkCreatedDateLabel, 0, 4);
            this.jpkTableLayoutPanelReport.Controls.Add(this.jpkSentDateLabel, 0, 5);
            this.jpkTableLayoutPanelReport.Controls.Add(this.jpkStatusLabel, 0, 6);
            this.jpkTableLayoutPanelReport.Controls.Add(this.jpkReferenceLabel, 0, 7);
            this.jpkTableLayoutPanelReport.Controls.Add(this.jpkAuthorizationLabel, 0, 8);
            this.jpkTableLayoutPanelReport.Controls.Add(this.jpkModuleTextBox, 1, 0);
            this.jpkTableLayoutPanelReport.Controls.Add(this.jpkMetadataLinkTextBox, 1, 2);
            this.jpkTableLayoutPanelReport.Controls.Add(this.jpkSignedMetadataLinkTextBox, 1, 3);
            this.jpkTableLayoutPanelReport.Controls.Add(this.jpkCreatedDateTextBox, 1, 4);
            this.jpkTableLayoutPanelReport.Controls.Add(this.jpkSentDateTextBox, 1, 5);
            this.jpkTableLayoutPanelReport.Controls.Add(this.jpkStatusTextBox, 1, 6);
            this.jpkTableLayoutPanelReport.Controls.Add(this.jpkReferenceTextBox, 1, 7);
            this.jpkTableLayoutPanelReport.Controls.Add(this.jpkAuthorizationTextBox, 1, 8);
            this.jpkTableLayoutPanelReport.Dock = System.Windows.Forms.DockStyle.Top;
            this.jpkTableLayoutPanelReport.Location = new System.Drawing.Point(4, 19);
            this.jpkTableLayoutPanelReport.Margin = new System.Windows.Forms.Padding(4);
            this.jpkTableLayoutPanelReport.Name = "jpkTableLayoutPanelReport";
            this.jpkTableLayoutPanelReport.RowCount = 9;
            this.jpkTableLayoutPanelReport.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 31F));
            this.jpkTableLayoutPanelReport.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 31F));
            this.jpkTableLayoutPanelReport.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 31F));
            this.jpkTableLayoutPanelReport.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 31F));
            this.jpkTableLayoutPanelReport.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 31F));
            this.jpkTableLayoutPanelReport.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 31F));
            this.jpkTableLayoutPanelReport.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 31F));
            this.jpkTableLayoutPanelReport.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 31F));
            this.jpkTableLayoutPanelReport.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 31F));
            this.jpkTableLayoutPanelReport.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 31F));
            this.jpkTableLayoutPanelReport.Size = new System.Drawing.Size(1721, 279);
            this.jpkTableLayoutPanelReport.TabIndex = 0;
            // 
            // jpkLinkTableLayoutPanel
            // 
            this.jpkLinkTableLayoutPanel.ColumnCount = 2;
            this.jpkLinkTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.jpkLinkTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 110F));
            this.jpkLinkTableLayoutPanel.Controls.Add(this.jpkLinkTextBox, 0, 0);
            this.jpkLinkTableLayoutPanel.Controls.Add(this.PathButton, 1, 0);
            this.jpkLinkTableLayoutPanel.Location = new System.Drawing.Point(163, 34);
            this.jpkLinkTableLayoutPanel.Name = "jpkLinkTableLayoutPanel";
            this.jpkLinkTableLayoutPanel.RowCount = 1;
            this.jpkLinkTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.jpkLinkTableLayoutPanel.Size = new System.Drawing.Size(1555, 25);
            this.jpkLinkTableLayoutPanel.TabIndex = 0;
            // 
            // jpkLinkTextBox
            // 
            this.jpkLinkTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.jpkLinkTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.jpkReportBindingSource, "HyperLink", true));
            this.jpkLinkTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.jpkLinkTextBox.Location = new System.Drawing.Point(4, 7);
            this.jpkLinkTextBox.Margin = new System.Windows.Forms.Padding(4, 7, 13, 4);
            this.jpkLinkTextBox.Name = "jpkLinkTextBox";
            this.jpkLinkTextBox.ReadOnly = true;
            this.jpkLinkTextBox.Size = new System.Drawing.Size(1428, 15);
            this.jpkLinkTextBox.TabIndex = 3;
            // 
            // PathButton
            // 
            this.PathButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PathButton.Location = new System.Drawing.Point(1445, 0);
            this.PathButton.Margin = new System.Windows.Forms.Padding(0);
            this.PathButton.Name = "PathButton";
            this.PathButton.Size = new System.Drawing.Size(110, 25);
            this.PathButton.TabIndex = 4;
            this.PathButton.Text = "Zmień ścieżkę";
            this.PathButton.ToolTip = "Zmiana położenia pliku.";
            this.PathButton.Click += new System.EventHandler(this.PathButton_Click);
            // 
            // jpkModuleLabel
            // 
            this.jpkModuleLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.jpkModuleLabel.AutoSize = true;
            this.jpkModuleLabel.Location = new System.Drawing.Point(4, 7);
            this.jpkModuleLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.jpkModuleLabel.Name = "jpkModuleLabel";
            this.jpkModuleLabel.Size = new System.Drawing.Size(50, 16);
            this.jpkModuleLabel.TabIndex = 1;
            this.jpkModuleLabel.Text = "Moduł:";
            // 
            // jpkLinkLabel
            // 
            this.jpkLinkLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.jpkLinkLabel.AutoSize = true;
            this.jpkLinkLabel.Location = new System.Drawing.Point(4, 38);
            this.jpkLinkLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.jpkLinkLabel.Name = "jpkLinkLabel";
            this.jpkLinkLabel.Size = new System.Drawing.Size(32, 16);
            this.jpkLinkLabel.TabIndex = 2;
            this.jpkLinkLabel.Text = "Plik:";
            // 
            // jpkMetadataLinkLabel
            // 
            this.jpkMetadataLinkLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.jpkMetadataLinkLabel.AutoSize = true;
            this.jpkMetadataLinkLabel.Location = new System.Drawing.Point(4, 69);
            this.jpkMetadataLinkLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.jpkMetadataLinkLabel.Name = "jpkMetadataLinkLabel";
            this.jpkMetadataLinkLabel.Size = new System.Drawing.Size(109, 16);
            this.jpkMetadataLinkLabel.TabIndex = 3;
            this.jpkMetadataLinkLabel.Text = "Plik metadanych:";
            // 
            // jpkSignedMetadataLinkLabel
            // 
            this.jpkSignedMetadataLinkLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.jpkSignedMetadataLinkLabel.AutoSize = true;
            this.jpkSignedMetadataLinkLabel.Location = new System.Drawing.Point(4, 100);
            this.jpkSignedMetadataLinkLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.jpkSignedMetadataLinkLabel.Name = "jpkSignedMetadataLinkLabel";
            this.jpkSignedMetadataLinkLabel.Size = new System.Drawing.Size(140, 16);
            this.jpkSignedMetadataLinkLabel.TabIndex = 4;
            this.jpkSignedMetadataLinkLabel.Text = "Podpisane metadane:";
            // 
            // jpkCreatedDateLabel
            // 
            this.jpkCreatedDateLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.jpkCreatedDateLabel.AutoSize = true;
            this.jpkCreatedDateLabel.Location = new System.Drawing.Point(4, 131);
            this.jpkCreatedDateLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.jpkCreatedDateLabel.Name = "jpkCreatedDateLabel";
            this.jpkCreatedDateLabel.Size = new System.Drawing.Size(114, 16);
            this.jpkCreatedDateLabel.TabIndex = 5;
            this.jpkCreatedDateLabel.Text = "Data wytworzenia:";
            // 
            // jpkSentDateLabel
            // 
            this.jpkSentDateLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.jpkSentDateLabel.AutoSize = true;
            this.jpkSentDateLabel.Location = new System.Drawing.Point(4, 162);
            this.jpkSentDateLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.jpkSentDateLabel.Name = "jpkSentDateLabel";
            this.jpkSentDateLabel.Size = new System.Drawing.Size(97, 16);
            this.jpkSentDateLabel.TabIndex = 6;
            this.jpkSentDateLabel.Text = "Data wysłania:";
            // 
            // jpkStatusLabel
            // 
            this.jpkStatusLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.jpkStatusLabel.AutoSize = true;
            this.jpkStatusLabel.Location = new System.Drawing.Point(4, 193);
            this.jpkStatusLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.jpkStatusLabel.Name = "jpkStatusLabel";
            this.jpkStatusLabel.Size = new System.Drawing.Size(47, 16);
            this.jpkStatusLabel.TabIndex = 7;
            this.jpkStatusLabel.Text = "Status:";
            // 
            // jpkReferenceLabel
            // 
            this.jpkReferenceLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.jpkReferenceLabel.AutoSize = true;
            this.jpkReferenceLabel.Location = new System.Drawing.Point(4, 224);
            this.jpkReferenceLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.jpkReferenceLabel.Name = "jpkReferenceLabel";
            this.jpkReferenceLabel.Size = new System.Drawing.Size(126, 16);
            this.jpkReferenceLabel.TabIndex = 8;
            this.jpkReferenceLabel.Text = "Numer referencyjny:";
            // 
            // jpkAuthorizationLabel
            // 
            this.jpkAuthorizationLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.jpkAuthorizationLabel.AutoSize = true;
            this.jpkAuthorizationLabel.Location = new System.Drawing.Point(4, 255);
            this.jpkAuthorizationLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.jpkAuthorizationLabel.Name = "jpkAuthorizationLabel";
            this.jpkAuthorizationLabel.Size = new System.Drawing.Size(123, 16);
            this.jpkAuthorizationLabel.TabIndex = 9;
            this.jpkAuthorizationLabel.Text = "Metoda autoryzacji:";
            // 
            // jpkModuleTextBox
            // 
            this.jpkModuleTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.jpkModuleTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.jpkModuleTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.jpkReportBindingSource, "Module", true));
            this.jpkModuleTextBox.Location = new System.Drawing.Point(164, 9);
            this.jpkModuleTextBox.Margin = new System.Windows.Forms.Padding(4, 7, 13, 4);
            this.jpkModuleTextBox.Name = "jpkModuleTextBox";
            this.jpkModuleTextBox.ReadOnly = true;
            this.jpkModuleTextBox.Size = new System.Drawing.Size(1544, 15);
            this.jpkModuleTextBox.TabIndex = 10;
            this.jpkModuleTextBox.TabStop = false;
            // 
            // jpkMetadataLinkTextBox
            // 
            this.jpkMetadataLinkTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.jpkMetadataLinkTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.jpkMetadataLinkTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.jpkReportBindingSource, "MetadataHyperLink", true));
            this.jpkMetadataLinkTextBox.Location = new System.Drawing.Point(164, 71);
            this.jpkMetadataLinkTextBox.Margin = new System.Windows.Forms.Padding(4, 7, 13, 4);
            this.jpkMetadataLinkTextBox.Name = "jpkMetadataLinkTextBox";
            this.jpkMetadataLinkTextBox.ReadOnly = true;
            this.jpkMetadataLinkTextBox.Size = new System.Drawing.Size(1544, 15);
            this.jpkMetadataLinkTextBox.TabIndex = 5;
            // 
            // jpkSignedMetadataLinkTextBox
            // 
            this.jpkSignedMetadataLinkTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.jpkSignedMetadataLinkTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.jpkSignedMetadataLinkTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.jpkReportBindingSource, "SignedMetadataHyperLink", true));
            this.jpkSignedMetadataLinkTextBox.Location = new System.Drawing.Point(164, 102);
            this.jpkSignedMetadataLinkTextBox.Margin = new System.Windows.Forms.Padding(4, 7, 13, 4);
            this.jpkSignedMetadataLinkTextBox.Name = "jpkSignedMetadataLinkTextBox";
            this.jpkSignedMetadataLinkTextBox.ReadOnly = true;
            this.jpkSignedMetadataLinkTextBox.Size = new System.Drawing.Size(1544, 15);
            this.jpkSignedMetadataLinkTextBox.TabIndex = 6;
            // 
            // jpkCreatedDateTextBox
            // 
            this.jpkCreatedDateTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.jpkCreatedDateTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.jpkCreatedDateTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.jpkReportBindingSource, "CreatedDate", true));
            this.jpkCreatedDateTextBox.Location = new System.Drawing.Point(164, 133);
            this.jpkCreatedDateTextBox.Margin = new System.Windows.Forms.Padding(4, 7, 13, 4);
            this.jpkCreatedDateTextBox.Name = "jpkCreatedDateTextBox";
            this.jpkCreatedDateTextBox.ReadOnly = true;
            this.jpkCreatedDateTextBox.Size = new System.Drawing.Size(1544, 15);
            this.jpkCreatedDateTextBox.TabIndex = 7;
            // 
            // jpkSentDateTextBox
            // 
            this.jpkSentDateTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.jpkSentDateTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.jpkSentDateTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.jpkReportBindingSource, "SentDate", true));
            this.jpkSentDateTextBox.Location = new System.Drawing.Point(164, 164);
            this.jpkSentDateTextBox.Margin = new System.Windows.Forms.Padding(4, 7, 13, 4);
            this.jpkSentDateTextBox.Name = "jpkSentDateTextBox";
            this.jpkSentDateTextBox.ReadOnly = true;
            this.jpkSentDateTextBox.Size = new System.Drawing.Size(1544, 15);
            this.jpkSentDateTextBox.TabIndex = 8;
            // 
            // jpkReferenceTextBox
            // 
            this.jpkReferenceTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.jpkReferenceTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.jpkReferenceTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.jpkReportBindingSource, "ReferenceNumber", true));
            this.jpkReferenceTextBox.Location = new System.Drawing.Point(164, 226);
            this.jpkReferenceTextBox.Margin = new System.Windows.Forms.Padding(4, 7, 13, 4);
            this.jpkReferenceTextBox.Name = "jpkReferenceTextBox";
            this.jpkReferenceTextBox.ReadOnly = true;
            this.jpkReferenceTextBox.Size = new System.Drawing.Size(1544, 15);
            this.jpkReferenceTextBox.TabIndex = 10;
            // 
            // jpkAuthorizationTextBox
            // 
            this.jpkAuthorizationTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.jpkAuthorizationTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.jpkAuthorizationTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.jpkReportBindingSource, "Authorization", true));
            this.jpkAuthorizationTextBox.Location = new System.Drawing.Point(164, 257);
            this.jpkAuthorizationTextBox.Margin = new System.Windows.Forms.Padding(4, 7, 13, 4);
            this.jpkAuthorizationTextBox.Name = "jpkAuthorizationTextBox";
            this.jpkAuthorizationTextBox.ReadOnly = true;
            this.jpkAuthorizationTextBox.Size = new System.Drawing.Size(1544, 15);
            this.jpkAuthorizationTextBox.TabIndex = 11;
            // 
            // PageJpkReportPanelControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.groupBox2);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "PageJpkReportPanelControl";
            this.Size = new System.Drawing.Size(1729, 336);
            ((System.ComponentModel.ISupportInitialize)(this.jpkReportBindingSource)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.jpkTableLayoutPanelReport.ResumeLayout(false);
            this.jpkTableLayoutPanelReport.PerformLayout();
            this.jpkLinkTableLayoutPanel.ResumeLayout(false);
            this.jpkLinkTableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
