/*
 * Adds four yes/no rows to the common details page and fills them from an ISaleDocument. For any
 * other document, or null, all four are blanked.
 */
using PrilaDex.Documents;
using PrilaDex.DocumentsSystem.UI.ViewLayer;

namespace PrilaDex.DocumentsSystem.UI.Controls
{
    /// <summary>
    /// Details page of a sales document: beside the common data, whether it is electronic, signed, sent and
    /// cancelled.
    /// </summary>
    public class PageSalesDocDetailsControl : CustomPage
    {
        private readonly System.Windows.Forms.Label electronic, signed, sent, canceled;

        public PageSalesDocDetailsControl()
        {
            electronic = AddInfoRow("Elektroniczny");
            signed = AddInfoRow("Podpisany");
            sent = AddInfoRow("Wysłany");
            canceled = AddInfoRow("Anulowany");
        }

        protected override void ShowDocument(IDocument value)
        {
            // The as cast gives null both for null and for other document types, and that null is
            // what blanks the rows.
            ISaleDocument sale = value as ISaleDocument;
            electronic.Text = sale == null ? string.Empty : YesNo(sale.IsElectronic);
            signed.Text = sale == null ? string.Empty : YesNo(sale.IsSigned);
            sent.Text = sale == null ? string.Empty : YesNo(sale.IsSent);
            canceled.Text = sale == null ? string.Empty : YesNo(sale.IsCanceled);
        }
    }
}
