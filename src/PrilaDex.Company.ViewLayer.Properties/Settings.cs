/*
 * Keeps the width and height of the change-company list window as user-scoped settings in the
 * ApplicationSettingsBase store.
 */
using System.Configuration;

namespace PrilaDex.Company.ViewLayer.Properties
{
    /// <summary>The user settings of the company views: the size of the change-company window.</summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the single shared instance for thread-safe access.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default => defaultInstance;

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public double ChangeCompanyListWindowWidth
        {
            // The property name is the settings key, so renaming a property orphans values that
            // are already saved.
            get => (double)this[nameof(ChangeCompanyListWindowWidth)];
            set => this[nameof(ChangeCompanyListWindowWidth)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public double ChangeCompanyListWindowHeight
        {
            get => (double)this[nameof(ChangeCompanyListWindowHeight)];
            set => this[nameof(ChangeCompanyListWindowHeight)] = value;
        }
    }
}
