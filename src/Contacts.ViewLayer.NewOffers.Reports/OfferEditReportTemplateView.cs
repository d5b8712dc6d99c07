using System.Windows.Controls;

namespace Contacts.ViewLayer.NewOffers.Reports
{
    /// <summary>
    /// Settings: the offer documents' print templates.
    /// </summary>
    public class OfferEditReportTemplateView : UserControl
    {
    }
}
