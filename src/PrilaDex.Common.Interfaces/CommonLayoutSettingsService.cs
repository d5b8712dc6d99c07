using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Interfaces.Entities;
using PrilaDex.Users.Interfaces.Services;

namespace PrilaDex.Common.Interfaces
{
    /// <summary>
    /// The layouts of the logged-on user among the users' settings of the programs, and the predefined ones (the
    /// settings of no user). Nobody logged on has no layouts of his own, and what he saves is not kept.
    /// </summary>
    public class CommonLayoutSettingsService : ICommonLayoutSettingsService
    {
        private readonly ICommonUserSettingsRepository settings;
        private readonly ILoginService loginService;

        public CommonLayoutSettingsService(ICommonUserSettingsRepository settings, ILoginService loginService)
        {
            this.settings = settings;
            this.loginService = loginService;
        }

        private int? UserId => loginService.CurrentUser?.Id;

        public CommonUserSetting ReadLayoutSetting(string app, string settingKey, bool lastUsed) =>
            UserId.HasValue ? settings.ReadSetting(UserId, app, settingKey, lastUsed) : null;

        public CommonUserSetting ReadLayoutSetting(string app, string settingKey, string settingName) =>
            UserId.HasValue ? settings.ReadSetting(UserId, app, settingKey, settingName) : null;

        public IEnumerable<CommonUserSetting> ReadLayoutSettings(string app, string settingKey) =>
            UserId.HasValue ? settings.ReadSettings(UserId, app, settingKey) : Enumerable.Empty<CommonUserSetting>();

        public IEnumerable<CommonUserSetting> ReadPredefineLayoutSettings(string app, string settingKey) => settings.ReadSettings(null, app, settingKey);

        public void SaveLayoutSetting(CommonUserSetting setting)
        {
            if (!UserId.HasValue)
                return;
            setting.UserId = UserId.Value;
            settings.SaveSetting(setting);
        }
    }
}
