using System.Collections.Generic;
using PrilaDex.Common.Interfaces.Entities;

namespace PrilaDex.Common.Interfaces
{
    /// <summary>
    /// The logged-on user's layouts of the programs' views, and the predefined ones.
    /// </summary>
    public interface ICommonLayoutSettingsService
    {
        /// <summary>The layout that was used last (lastUsed true) or the first one of the key.</summary>
        CommonUserSetting ReadLayoutSetting(string app, string settingKey, bool lastUsed);

        CommonUserSetting ReadLayoutSetting(string app, string settingKey, string settingName);

        IEnumerable<CommonUserSetting> ReadLayoutSettings(string app, string settingKey);

        IEnumerable<CommonUserSetting> ReadPredefineLayoutSettings(string app, string settingKey);

        void SaveLayoutSetting(CommonUserSetting setting);
    }
}
