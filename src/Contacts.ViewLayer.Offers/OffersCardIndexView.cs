using System.Windows.Controls;

namespace Contacts.ViewLayer.Offers
{
    /// <summary>
    /// The offers list.
    /// </summary>
    public class OffersCardIndexView : UserControl
    {
    }
}
