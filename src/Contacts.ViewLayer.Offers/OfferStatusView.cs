using System.Windows.Controls;

namespace Contacts.ViewLayer.Offers
{
    /// <summary>
    /// Settings: the offer statuses.
    /// </summary>
    public class OfferStatusView : UserControl
    {
    }
}
