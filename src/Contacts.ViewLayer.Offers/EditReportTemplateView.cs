using System.Windows.Controls;

namespace Contacts.ViewLayer.Offers
{
    /// <summary>
    /// Settings: the offer print templates.
    /// </summary>
    public class EditReportTemplateView : UserControl
    {
    }
}
