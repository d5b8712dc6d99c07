// The program's user settings service (IUserSettingsService), which no part of the first commit holds;
// written from its callers (001's purchase documents, 013's card index, the user settings screen): the
// program's root category (IApplicationRootUserSettings) with each of its sections (SectionAttribute), whose
// settings (SettingAttribute) are kept in the logged-on user's settings (ISettingsRepository) under the
// numbers of their section and their own; a setting not stored keeps its default.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using PrilaDex.Common.Interfaces.Attributes.UserSettings;

namespace PrilaDex.Common.Interfaces.UserSettings
{
    public class UserSettingsService : IUserSettingsService
    {
        private readonly Func<IApplicationRootUserSettings> createRoot;
        private readonly ISettingsRepository settingsRepository;

        public UserSettingsService(Func<IApplicationRootUserSettings> createRoot, ISettingsRepository settingsRepository)
        {
            this.createRoot = createRoot;
            this.settingsRepository = settingsRepository;
        }

        public IApplicationRootUserSettings GetApplicationUserSettings()
        {
            var root = createRoot();
            foreach (var section in root.GetType().GetProperties().Where(p => p.GetCustomAttribute<SectionAttribute>(true) != null && typeof(Section).IsAssignableFrom(p.PropertyType)))
            {
                if (section.GetValue(root) == null)
                    section.SetValue(root, Activator.CreateInstance(section.PropertyType));
            }

            foreach (var setting in Settings(root))
            {
                settingsRepository.ReadSettings(setting.Key, out var text);
                if (!string.IsNullOrEmpty(text))
                    setting.ValueProperty.SetValue(setting.Setting, setting.ValueProperty.PropertyType.IsEnum
                        ? Enum.Parse(setting.ValueProperty.PropertyType, text)
                        : Convert.ChangeType(text, setting.ValueProperty.PropertyType, CultureInfo.InvariantCulture));
            }

            return root;
        }

        public void SaveSettings(Category category)
        {
            foreach (var setting in Settings(category))
                settingsRepository.SaveSettings(setting.Key, Convert.ToString(setting.ValueProperty.GetValue(setting.Setting), CultureInfo.InvariantCulture));
        }

        /// <summary>The Setting objects of the category's sections, each with its key ("section.setting" numbers).</summary>
        private static IEnumerable<(string Key, object Setting, PropertyInfo ValueProperty)> Settings(object category)
        {
            foreach (var sectionProperty in category.GetType().GetProperties())
            {
                var sectionAttribute = sectionProperty.GetCustomAttribute<SectionAttribute>(true);
                if (sectionAttribute == null || !(sectionProperty.GetValue(category) is Section section))
                    continue;
                foreach (var settingProperty in section.GetType().GetProperties())
                {
                    var settingAttribute = settingProperty.GetCustomAttribute<SettingAttribute>(true);
                    var setting = settingAttribute == null ? null : settingProperty.GetValue(section);
                    if (setting != null)
                        yield return ("UserSettings." + sectionAttribute.Id + "." + settingAttribute.Id, setting, setting.GetType().GetProperty("Value"));
                }
            }
        }
    }
}
