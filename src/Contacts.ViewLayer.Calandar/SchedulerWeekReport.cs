using DevExpress.XtraReports.UI;

namespace Contacts.ViewLayer.Calandar
{
    /// <summary>
    /// The printed week of the calendar.
    /// </summary>
    public class SchedulerWeekReport : XtraReport
    {
    }
}
