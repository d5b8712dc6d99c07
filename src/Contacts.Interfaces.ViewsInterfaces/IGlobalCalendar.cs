using DevExpress.Xpf.Scheduler;

namespace Contacts.Interfaces.ViewsInterfaces
{
    /// <summary>
    /// The calendar shared by the module: the "Kalendarz" view, the status-bar calendar and the storage new activities
    /// are created in.
    /// </summary>
    public interface IGlobalCalendar
    {
        /// <summary>The shared instance is kept open (not disposed when its view closes).</summary>
        bool IsSingleton { get; set; }

        SchedulerControl Control { get; }

        /// <summary>Hides the calendar (it stays in the status bar, where its reminders run).</summary>
        void SetIvisible();
    }
}
