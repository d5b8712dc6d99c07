using System.Configuration;

namespace PrilaDex.Administration.ViewLayer.Properties
{
    /// <summary>The user settings of the administration views: the size of the company list window and the company last logged on to.</summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default => defaultInstance;

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public double CompanyListWindowWidth
        {
            get => (double)this[nameof(CompanyListWindowWidth)];
            set => this[nameof(CompanyListWindowWidth)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public double CompanyListWindowHeight
        {
            get => (double)this[nameof(CompanyListWindowHeight)];
            set => this[nameof(CompanyListWindowHeight)] = value;
        }

        /// <summary>The company last logged on to (JSON of the company).</summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string LastCompany
        {
            get => (string)this[nameof(LastCompany)];
            set => this[nameof(LastCompany)] = value;
        }
    }
}
