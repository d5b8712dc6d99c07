using System.Windows.Controls;

namespace Contacts.ViewLayer.Offers.Reports
{
    /// <summary>
    /// The print preview of a classic offer.
    /// </summary>
    public class PrintPreviewView : UserControl
    {
        public int OfferId { get; private set; }

        public void SetOfferById(int offerId)
        {
            OfferId = offerId;
        }
    }
}
