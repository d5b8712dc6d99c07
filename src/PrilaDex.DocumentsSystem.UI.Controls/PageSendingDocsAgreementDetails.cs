/*
 * Adds eight rows to the common details page, two dates, the recipient e-mail, the place and four
 * yes/no states, and fills them from an ISendingInvoicesAgreement. With any other document, or
 * null, every row is blanked.
 */
using PrilaDex.Documents;
using PrilaDex.DocumentsSystem.UI.ViewLayer;

namespace PrilaDex.DocumentsSystem.UI.Controls
{
    /// <summary>
    /// Details page of an agreement on sending e-invoices: beside the common data, its period, recipient
    /// e-mail, place and state (active, confirmed, objected, sent).
    /// </summary>
    public class PageSendingDocsAgreementDetails : CustomPage
    {
        private readonly System.Windows.Forms.Label validFrom, validTo, email, place, active, confirmed, objection, sent;

        public PageSendingDocsAgreementDetails()
        {
            validFrom = AddInfoRow("Obowiązuje od");
            validTo = AddInfoRow("Obowiązuje do");
            email = AddInfoRow("E-mail odbiorcy");
            place = AddInfoRow("Miejsce zawarcia");
            active = AddInfoRow("Aktywna");
            confirmed = AddInfoRow("Potwierdzona");
            objection = AddInfoRow("Sprzeciw");
            sent = AddInfoRow("Wysłana");
        }

        protected override void ShowDocument(IDocument value)
        {
            ISendingInvoicesAgreement agreement = value as ISendingInvoicesAgreement;
            // Empty when there is no agreement or no date; otherwise the date in the current
            // culture's short date format.
            validFrom.Text = agreement?.ValidFromDate?.ToShortDateString() ?? string.Empty;
            validTo.Text = agreement?.ValidToDate?.ToShortDateString() ?? string.Empty;
            // A missing e-mail or place shows as an empty row rather than the previous value.
            email.Text = agreement?.RecipientEmail ?? string.Empty;
            place.Text = agreement?.ConcludePlace ?? string.Empty;
            // Yes/no is shown only for an agreement; otherwise the row is emptied.
            active.Text = agreement == null ? string.Empty : YesNo(agreement.IsActive);
            confirmed.Text = agreement == null ? string.Empty : YesNo(agreement.IsConfirmed);
            objection.Text = agreement == null ? string.Empty : YesNo(agreement.IsObjection);
            sent.Text = agreement == null ? string.Empty : YesNo(agreement.IsSent);
        }
    }
}
