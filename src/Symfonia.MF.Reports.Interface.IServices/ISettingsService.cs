using Symfonia.MF.Reports.Entities;
using Symfonia.MF.Reports.Models;
using Symfonia.MF.Reports.Models.Settings;

namespace Symfonia.MF.Reports.Interface.IServices
{
    /// <summary>The terminal's settings and the production module's parameters.</summary>
    public interface ISettingsService
    {
        AppSettings AppSettings { get; }

        Resolution GetSettingResolution();

        /// <summary>Whether a worker may work in several sessions at once.</summary>
        bool GetSettingAllowMultiSession();

        /// <summary>Whether a worker may have several jobs in progress at once.</summary>
        bool GetSettingMultipleOperationsInParallel();

        bool GetSettingPrinterSelectionEnabled();

        bool GetSettingShowWorkerCodeOnDocuments();

        /// <summary>The production module's parameter of the key; null when it is not set.</summary>
        ProductionSysSetting GetProductionSetting(string key);

        /// <summary>Whether the documents of the kind that the setting names go to the buffer (not posted).</summary>
        bool CanDocBuffor(string setting);
    }
}
