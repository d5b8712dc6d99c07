namespace Contacts.Interfaces.ApplicationServices
{
    /// <summary>
    /// Activities of the calendar.
    /// </summary>
    public interface ICalendarApplicationService
    {
    }
}
