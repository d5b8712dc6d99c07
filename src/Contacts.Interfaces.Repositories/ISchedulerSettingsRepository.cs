namespace Contacts.Interfaces.Repositories
{
    /// <summary>
    /// Settings of the scheduler.
    /// </summary>
    public interface ISchedulerSettingsRepository
    {
    }
}
