/*
 * Each backup setting has a get and a set pair: network location, reminder period, whether the
 * reminder is on, and the last backup's name, path and date.
 */
namespace PrilaDex.Administration.Interfaces.Services
{
    /// <summary>
    /// The settings of the database backup (implemented by BackupSettingsService).
    /// </summary>
    public interface IBackupSettingsService
    {
        string GetBackupNetworkLocation();

        void SetBackupNetworkLocation(string value);

        /// <summary>
        /// The reminder period and the active flag are nullable, so callers must handle null.
        /// </summary>
        int? GetBackupReminderPeriod();

        void SetBackupReminderPeriod(int? value);

        bool? GetIsBackupReminderActive();

        void SetIsBackupReminderActive(bool? value);

        string GetLastBackupName();

        void SetLastBackupName(string value);

        string GetLastBackupPath();

        void SetLastBackupPath(string value);

        string GetLastBackupDate();

        void SetLastBackupDate(string value);
    }
}
