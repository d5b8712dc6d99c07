/*
 * Names the filter fields that the user settings service reads and updates (App, SettingKey,
 * SettingName, LastUsed), plus the Polish default layout name.
 */
namespace PrilaDex.Common.Business.ApplicationLayer.Server.UserSettings.Const
{
    public class UserSettingsConst
    {
        /// <summary>
        /// An update with no SettingName is given this name. Saving under it, matched
        /// case-insensitively, marks the setting as irremovable.
        /// </summary>
        public const string DefaultLayoutName = "Podstawowy układ kolumn";
        public const string AppParamName = "App";
        public const string SettingKeyParam = "SettingKey";
        public const string SettingNameParamName = "SettingName";
        public const string LastUsedParamName = "LastUsed";
    }
}
