namespace Contacts.BusinessLayer.Model
{
    /// <summary>
    /// A print template of the classic offers.
    /// </summary>
    public class ReportTemplate
    {
    }
}
