/*
 * Details page for a JPK VAT-7 report, built from four sub-panels stacked in a one-column table.
 * Setting Document hands the same report to every panel and to the binding source. The report
 * panel calls back into changeHyperLink when its link changes; that path updates the report, saves
 * it and writes a history entry. The rest implements IDocumentControl so a host can size the page,
 * validate it before saving and track changes.
 */
namespace PrilaDex.DocumentsSystem.UI.Controls.DocTypesDetails
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using PrilaDex.Common;
    using PrilaDex.Documents;
    using PrilaDex.Documents.Services;
    using Symfonia.Common.Defs;

    public partial class PageJpkV7ReportDocDetailsControl : System.Windows.Forms.UserControl, PrilaDex.Documents.IDocumentControl
    {
        /// <summary>
        /// Set by ForceDocumentChanged and cleared by SetDocumentUnchanged.
        /// </summary>
        private bool isDocumentChanged;

        private PageJpkReportPanelControl reportPanelControl;
        private PageJpkHeadingPanelControl headingPanelControl;
        private PageJpkTaxpayerPanelControl taxpayerPanelControl;
        private PageJpkV7ContentPanelControl contentPanelControl;
        private BindingSource jpkReportBindingSource;
        private TableLayoutPanel tableLayoutPanel1;

        public PageJpkV7ReportDocDetailsControl()
        {
            this.InitializeComponent();
            // inicjujeom panele
            reportPanelControl = new PageJpkReportPanelControl(new Action<string>(changeHyperLink));
            reportPanelControl.Dock = DockStyle.Fill;
            headingPanelControl = new PageJpkHeadingPanelControl();
            headingPanelControl.Dock = DockStyle.Fill;
            contentPanelControl = new PageJpkV7ContentPanelControl();
            contentPanelControl.Dock = DockStyle.Fill;
            taxpayerPanelControl = new PageJpkTaxpayerPanelControl();
            taxpayerPanelControl.Dock = DockStyle.Top;
            // dodajemy panele
            this.SuspendLayout();
            // Row indexes follow the designer's four absolute row heights of 248, 120, 70 and 75
            // pixels: report, heading, content, then taxpayer.
            this.tableLayoutPanel1.Controls.Add(reportPanelControl, 0, 0);
            this.tableLayoutPanel1.Controls.Add(headingPanelControl, 0, 1);
            this.tableLayoutPanel1.Controls.Add(contentPanelControl, 0, 2);
            this.tableLayoutPanel1.Controls.Add(taxpayerPanelControl, 0, 3);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The new path is stored on the bound report and saved first; the history entry is written
        /// only after the save call returns.
        /// </summary>
        private void changeHyperLink(string path)
        {
            // With no report bound, Document is null, the cast passes null through and the pattern
            // test fails, so nothing is saved or logged.
            if ((JpkVat7Report)Document is JpkVat7Report jpkV7)
            {
                jpkV7.HyperLink = path;
                CResult.Verify(FDocuments.SaveDocument(Document));
                CResult.Verify(FDocumentsHistory.LogOnDocumentOperation(jpkV7.Id, DocumentHistoryLabels.JpkHyperLinkChanged, DocumentsHierarchy.OperationTypes.JpkHyperLinkChanged.Id));
            }
        }

        /// <summary>
        /// Właściwość wiązana w przypadku dokumentów IDocument
        /// </summary>
        public Documents.IDocument Document 
        {
            get
            {
                return this.jpkReportBindingSource.DataSource as Documents.IDocument;
            }
            set
            {
                // Only a non-null JpkVat7Report is accepted. The chained assignment gives one
                // instance to all four panels and the binding source, and any other value leaves
                // every binding unchanged.
                if (value != null && value is JpkVat7Report)
                    this.jpkReportBindingSource.DataSource = reportPanelControl.Document = headingPanelControl.Document = 
                        taxpayerPanelControl.Document = contentPanelControl.Document = value;
            }
        }

        /// <summary>
        /// Właściwość zwraca kontrolkę dokumentu.
        /// </summary>
        public Control DocumentControl
        {
            get
            {
                return this;
            }
        }

        public Size MinimalRequiredSize
        {
            get
            {
                // Fixed and independent of the panels; the control has AutoScroll set, so its
                // 516-pixel-tall content scrolls when the host gives it less room.
                return new Size(600, 360);
            }
        }

        public event EventHandler<DocumentChangedEventArgs> DocumentChanged;

        public void ForceDocumentChanged()
        {
            // The event carries whatever Document currently returns, which is null if no report
            // was ever set.
            isDocumentChanged = true;
            if (DocumentChanged != null)
                DocumentChanged(this, new DocumentChangedEventArgs(Document));
        }

        /// <summary>
        /// Metoda <c>SavingValidate</c> sprawdza poprawność kontrolki przed zapisem dokumentu.
        /// </summary>
        /// <remarks>
        /// Jeżeli wystąpi wyjątek to zostanie dodany do zwracanego wyniku.
        /// </remarks>
        public IResult SavingValidate()
        {
            CResult result = new CResult("SavingValidate");
            try
            {
                // Validate raises the WinForms Validating events for the child control losing
                // focus. A cancelled validation becomes an error in the result, and any exception
                // thrown is added instead of propagating.
                if (!Validate()) { result.Add(new Exception("Dokument zawiera błędy.")); }
            }
            catch(Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }

        public void SetDocumentUnchanged()
        {
            if (isDocumentChanged)
            {
                isDocumentChanged = false;
            }
        }
    }
}
