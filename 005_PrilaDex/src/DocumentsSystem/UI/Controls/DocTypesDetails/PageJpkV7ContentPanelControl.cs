/*
 * Shows whether a JPK VAT-7 report holds its declaration part and its evidence part, as read-only
 * text bound through a BindingSource. Setting Document wraps the report in JpkVat7ReportUI, whose
 * two properties turn the report's flags into the strings the designer's text boxes display.
 */
namespace PrilaDex.DocumentsSystem.UI.Controls.DocTypesDetails
{
    using System.Windows.Forms;

    public partial class PageJpkV7ContentPanelControl : UserControl
    {
        public PageJpkV7ContentPanelControl()
        {
            this.InitializeComponent();
        }

        // Wlasciwosc wiazana na Dokument
        public Documents.IDocument Document
        {
            get 
            {
                return this.jpkReportBindingSource.DataSource as JpkVat7Report;
            }
            set 
            {
                // A null value or any other document type is ignored, so the previously bound
                // report stays on screen.
                if (value != null && value is JpkVat7Report)
                    this.jpkReportBindingSource.DataSource = new JpkVat7ReportUI((value as JpkVat7Report));
            }
        }
    }

    public class JpkVat7ReportUI
    {
        private JpkVat7Report jpkV7;

        public JpkVat7ReportUI(JpkVat7Report jpkV7)
        {
            this.jpkV7 = jpkV7;
        }

        /// <summary>
        /// The designer binds to this property by its name as a string, so renaming it breaks the
        /// display without a compile error.
        /// </summary>
        public string ContainsDeclarationTxt
        {
            get => jpkV7.ContainsDeclaration ? "Tak" : "Nie";
        }

        public string ContainsEvidenceTxt
        {
            get => jpkV7.ContainsEvidence ? "Tak" : "Nie";
        }
    }
}
