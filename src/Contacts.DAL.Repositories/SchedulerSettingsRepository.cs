using Contacts.Interfaces.Repositories;

namespace Contacts.DAL.Repositories
{
    /// <summary>
    /// Settings of the scheduler.
    /// </summary>
    public class SchedulerSettingsRepository : ISchedulerSettingsRepository
    {
    }
}
