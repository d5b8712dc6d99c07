using Symfonia.Common.Defs;

namespace PrilaDex.Common.SQL.DAL.Repositories
{
    /// <summary>
    /// The setting of the users' operations history: whether the history already written is kept.
    /// It is a configuration entry of the open company database (FConfig, database scope), so it holds
    /// for every user; until it is first saved the history is kept.
    /// </summary>
    public class UserOperationsHistorySettingsRepository
    {
        private const string SaveOldHistoryEntry = "UserOperationsHistory.SaveOldHistory";
        private const bool SaveOldHistoryDefault = true;

        public bool ShouldSaveOldHistory()
        {
            CResult.Verify(FConfig.EntityExists(SaveOldHistoryEntry, ConfigEntryScope.Database, out bool exists));
            if (!exists)
            {
                return SaveOldHistoryDefault;
            }

            CResult.Verify(FConfig.GetEntityValue(SaveOldHistoryEntry, ConfigEntryScope.Database, out bool value));
            return value;
        }

        public void SetShouldSaveOldHistoryValue(bool value)
        {
            CResult.Verify(FConfig.SetEntityValue(SaveOldHistoryEntry, value, ConfigEntryScope.Database));
            CResult.Verify(FConfig.SaveConfig(ConfigEntryScope.Database));
        }
    }
}
