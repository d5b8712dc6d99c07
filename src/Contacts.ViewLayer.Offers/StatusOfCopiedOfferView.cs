using System.Windows.Controls;

namespace Contacts.ViewLayer.Offers
{
    /// <summary>
    /// The dialog that picks the status of a copied offer.
    /// </summary>
    public class StatusOfCopiedOfferView : UserControl
    {
        public int OfferId { get; private set; }

        public void SetOfferId(int offerId)
        {
            OfferId = offerId;
        }
    }
}
