using PrilaDex.Handel.ApplicationLayer.ViewModels.Reports;
using PrilaDex.Handel.Interfaces.Services.Reports;

namespace Contacts.ApplicationLayer.ViewModels.NewOffers
{
    /// <summary>
    /// View model of the print of an offer document: the print templates and the document printed.
    /// </summary>
    public class OfferPrintReportInstanceViewModel : PrintReportInstanceViewModel
    {
        public OfferPrintReportInstanceViewModel(IReportTemplateService reportTemplateService)
            : base(reportTemplateService)
        {
        }
    }
}
