/*
 * Reads and writes backup settings as keyed values in FConfigDB. Each typed getter or setter pair
 * wraps one key constant and passes it to the two private helpers. The getters run every load
 * through SCTUtility.Verify, and the setters first check whether a value already exists before
 * saving.
 */
using Symfonia.Common.DAL;
using Symfonia.Common.Defs;

namespace PrilaDex.Administration.ApplicationLayer
{
    /// <summary>
    /// Udostępnia dane konfiguracji, takie jak: domyślne miejsce zapisu kopii bazy.
    /// </summary>
    public class BackupSettingsService : Administration.Interfaces.Services.IBackupSettingsService
    {
        /// <summary>
        /// Storage keys; each pair of public methods uses exactly one of these, so renaming a key
        /// orphans values already saved under the old name.
        /// </summary>
        private const string BackupNetworkLocationSettingsId = "BackupNetworkLocationSettings";
        private const string BackupReminderPeriodSettingsId = "BackupReminderPeriodSettings";
        private const string IsBackupReminderActiveSettingsId = "IsBackupReminderActiveSettings";

        private const string LastBackupNameSettingsId = "LastBackupNameSettings";

        private const string LastBackupPathSettingsId = "LastBackupPathSettings";

        private const string LastBackupDateId = "LastBackupDate";

        public string GetBackupNetworkLocation()
        {
            return GetConfigValue<string>(BackupNetworkLocationSettingsId);
        }

        public void SetBackupNetworkLocation(string value)
        {
            SetConfigValue(BackupNetworkLocationSettingsId, value);
        }

        public int? GetBackupReminderPeriod()
        {
            return GetConfigValue<int?>(BackupReminderPeriodSettingsId);
        }

        public void SetBackupReminderPeriod(int? value)
        {
            SetConfigValue(BackupReminderPeriodSettingsId, value);
        }

        public bool? GetIsBackupReminderActive()
        {
            return GetConfigValue<bool?>(IsBackupReminderActiveSettingsId);
        }

        public void SetIsBackupReminderActive(bool? value)
        {
            SetConfigValue(IsBackupReminderActiveSettingsId, value);
        }

        public string GetLastBackupName()
        {
            return GetConfigValue<string>(LastBackupNameSettingsId);
        }

        public void SetLastBackupName(string value)
        {
            SetConfigValue(LastBackupNameSettingsId, value);
        }

        public string GetLastBackupPath()
        {
            return GetConfigValue<string>(LastBackupPathSettingsId);
        }

        public void SetLastBackupPath(string value)
        {
            SetConfigValue(LastBackupPathSettingsId, value);
        }

        /// <summary>
        /// The last backup date is kept and returned as a string, so any formatting and parsing is
        /// left to callers.
        /// </summary>
        public string GetLastBackupDate()
        {
            return GetConfigValue<string>(LastBackupDateId);
        }

        public void SetLastBackupDate(string value)
        {
            SetConfigValue(LastBackupDateId, value);
        }

        /// <summary>
        /// Loads the raw object and hands the load result to Verify. A value not of type T becomes
        /// default(T): a stored boxed 7 read as int? gives 7, while a stored string read as int?
        /// gives null.
        /// </summary>
        private static T GetConfigValue<T>(string key)
        {
            object value;
            SCTUtility.Verify(FConfigDB.LoadData(key, out value));
            return value is T ? (T)value : default(T);
        }

        private static void SetConfigValue(string key, object value)
        {
            // changed is true only when the load succeeds and returns a non-null value; a missing
            // key or a stored null both give false.
            bool changed = FConfigDB.LoadData (key, out object qvalue).Success && qvalue != null;
            // The third SaveData argument is therefore true only when no non-null value is stored
            // yet under the key.
            SCTUtility.Verify (FConfigDB.SaveData (key, value, !changed));
        }
    }
}
