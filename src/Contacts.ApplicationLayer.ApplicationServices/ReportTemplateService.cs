using Contacts.Interfaces.ApplicationServices;

namespace Contacts.ApplicationLayer.ApplicationServices
{
    /// <summary>
    /// Print templates of the classic offers.
    /// </summary>
    public class ReportTemplateService : IReportTemplateService
    {
    }
}
