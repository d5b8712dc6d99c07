namespace Contacts.Interfaces.ApplicationServices
{
    /// <summary>
    /// Print templates of the classic offers.
    /// </summary>
    public interface IReportTemplateService
    {
    }
}
