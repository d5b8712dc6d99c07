using DevExpress.Xpf.Scheduler;

namespace Contacts.Interfaces.Managers
{
    /// <summary>
    /// Reminders of the calendar's appointments.
    /// </summary>
    public interface IReminderManager
    {
        /// <summary>Follows the appointments of the scheduler (called at each log-on).</summary>
        void RegisterEvents(SchedulerControl control);
    }
}
