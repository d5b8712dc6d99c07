using System.Collections.Generic;

namespace PrilaDex.Common.Interfaces.Entities
{
    /// <summary>
    /// The users' settings of the programs, kept in the company database (a null user id means the
    /// setting shared by all users).
    /// </summary>
    public interface ICommonUserSettingsRepository
    {
        CommonUserSetting ReadSetting(int? userId, string app, string settingKey, string settingName);

        /// <summary>The setting of the key that was used last (lastUsed true), or the first one.</summary>
        CommonUserSetting ReadSetting(int? userId, string app, string settingKey, bool lastUsed);

        IEnumerable<CommonUserSetting> ReadSettings(int? userId, string app, string settingKey);

        void SaveSetting(CommonUserSetting setting);

        /// <summary>Saves several settings at once.</summary>
        void SaveSettings(IList<CommonUserSetting> settings);

        void RemoveSetting(CommonUserSetting setting);
    }
}
