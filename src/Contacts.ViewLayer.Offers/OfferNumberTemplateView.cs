using System.Windows.Controls;

namespace Contacts.ViewLayer.Offers
{
    /// <summary>
    /// Settings: the offer number templates.
    /// </summary>
    public class OfferNumberTemplateView : UserControl
    {
    }
}
