using Contacts.Interfaces.ApplicationServices;

namespace Contacts.ApplicationLayer.ApplicationServices
{
    /// <summary>
    /// Activities of the calendar.
    /// </summary>
    public class CalendarApplicationService : ICalendarApplicationService
    {
    }
}
