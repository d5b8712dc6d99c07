using Contacts.Interfaces.Repositories;

namespace Contacts.DAL.Repositories
{
    /// <summary>
    /// Activities of the calendar.
    /// </summary>
    public class CalendarRepository : ICalendarRepository
    {
    }
}
