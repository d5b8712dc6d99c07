using Symfonia.MF.Reports.Models;
using Symfonia.MF.Reports.Models.Settings;

namespace PrilaDex.Reports.Services.Services.Settings
{
    /// <summary>
    /// The terminal's settings as the services of the Symfonia.MF.Reports contracts ask for them: the same
    /// stored panel settings that the getters of the part's SettingsService read, a missing row or text
    /// other than "true"/"false" giving false.
    /// </summary>
    public partial class SettingsService : Symfonia.MF.Reports.Interface.IServices.ISettingsService
    {
        public AppSettings AppSettings => new AppSettings
        {
            GeneralSettings = { GeneralSettingAbilityToCorrectPostedDocuments = GetBooleanSetting(nameof(GeneralSettings.GeneralSettingAbilityToCorrectPostedDocuments)) }
        };

        public bool GetSettingMultipleOperationsInParallel() => GetBooleanSetting(ProductionBegin.MultipleOperationsInParallel);

        /// <summary>Whether documents of the given kind are created in the buffer, as the production module decides it.</summary>
        public bool CanDocBuffor(string setting) => PrilaDex.Manufacturing.Core.Globals.CanDocBuffor(setting);

        private bool GetBooleanSetting(string name) => bool.TryParse(GetPMFSetting(name)?.Value, out bool result) && result;
    }
}
