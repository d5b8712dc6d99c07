using PrilaDex.Documents;
using PrilaDex.DocumentsSystem.UI.ViewLayer;

namespace PrilaDex.DocumentsSystem.UI.Controls
{
    /// <summary>
    /// Details page of a purchase document: beside the common data, whether it is electronic and whether its
    /// signature has been verified.
    /// </summary>
    public class PagePurchaseDocDetailsControl : CustomPage
    {
        private readonly System.Windows.Forms.Label electronic, verified;

        public PagePurchaseDocDetailsControl()
        {
            electronic = AddInfoRow("Elektroniczny");
            verified = AddInfoRow("Podpis zweryfikowany");
        }

        protected override void ShowDocument(IDocument value)
        {
            IPurchaseDocument purchase = value as IPurchaseDocument;
            electronic.Text = purchase == null ? string.Empty : YesNo(purchase.IsElectronic);
            verified.Text = purchase == null ? string.Empty : YesNo(purchase.IsVerified);
        }
    }
}
