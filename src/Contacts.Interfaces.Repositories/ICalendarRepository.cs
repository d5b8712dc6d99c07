namespace Contacts.Interfaces.Repositories
{
    /// <summary>
    /// Activities of the calendar.
    /// </summary>
    public interface ICalendarRepository
    {
    }
}
