using System.Configuration;

namespace PrilaDex.Administration.ApplicationLayer.Properties
{
    /// <summary>
    /// The user settings of the administration module (kept in the user's configuration file): the
    /// last server, the remembered log-in, the default and last company (JSON), and whether the
    /// company list is skipped.
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default => defaultInstance;

        /// <summary>The name of the program's own SQL Server instance (machine\instance).</summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("PRILADEX")]
        public string SageServer => (string)this[nameof(SageServer)];

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string LastServerName
        {
            get => (string)this[nameof(LastServerName)];
            set => this[nameof(LastServerName)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool ShowCompanyListOnce
        {
            get => (bool)this[nameof(ShowCompanyListOnce)];
            set => this[nameof(ShowCompanyListOnce)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool IntegratedLogin
        {
            get => (bool)this[nameof(IntegratedLogin)];
            set => this[nameof(IntegratedLogin)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string RememberedLogin
        {
            get => (string)this[nameof(RememberedLogin)];
            set => this[nameof(RememberedLogin)] = value;
        }

        /// <summary>The company opened without showing the list (JSON of the company).</summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string DefaultCompanyInfo
        {
            get => (string)this[nameof(DefaultCompanyInfo)];
            set => this[nameof(DefaultCompanyInfo)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool SkipCompanyList
        {
            get => (bool)this[nameof(SkipCompanyList)];
            set => this[nameof(SkipCompanyList)] = value;
        }
    }
}
