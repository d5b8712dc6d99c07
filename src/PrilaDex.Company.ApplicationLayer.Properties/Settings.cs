using System.Configuration;

namespace PrilaDex.Company.ApplicationLayer.Properties
{
    /// <summary>The user settings of the company module: the layout of the change-company grid.</summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default => defaultInstance;

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ChangeCompanyGridLayout
        {
            get => (string)this[nameof(ChangeCompanyGridLayout)];
            set => this[nameof(ChangeCompanyGridLayout)] = value;
        }
    }
}
