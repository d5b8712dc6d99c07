using DevExpress.XtraReports.UI;

namespace Contacts.ViewLayer.Calandar
{
    /// <summary>
    /// The printed day of the calendar.
    /// </summary>
    public class SchedulerDailyReport : XtraReport
    {
    }
}
