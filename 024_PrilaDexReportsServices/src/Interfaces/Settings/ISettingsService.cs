/*
 * Declares typed readers for application settings: screen resolution, BOM presentation, operation
 * view layout and many on/off flags. It also offers raw lookups of a setting by its definition
 * string in two stores.
 */
using Symfonia.MF.Reports.Models;
using ProductionSetting = Symfonia.MF.Reports.Entities.ProductionSysSetting;
using Symfonia.MF.Reports.Models.Settings;

namespace PrilaDex.Reports.Services.Interfaces.Settings
{
    public interface ISettingsService
    {
        Resolution GetSettingResolution();

        PresentationBomItem GetSettingPresentationBomItem();

        UserOperationsViewType GetSettingUserOperationsViewType();

        bool GetSettingAskForProductLabelPrint();

        bool GetSettingCanSelectUnassignedMachines();
        bool GetSettingCanStartNewOperationWhenPrecedesorIsNotFinished();
        bool GetSettingPrinterSelectionEnabled();        
        bool GetSettingShowTaskBar();
        bool GetSettingShowWorkerCodeOnDocuments();
        bool GetSettingUseOleAutomationIntegration();
        bool GetSettingWorkWithExternalKeyboard();
        bool GetSettingWorkWithMouse();        
        bool GetSettingAllowMultiSession();

        bool GetSettingRequireGoodOrBadQuantity();

        bool GetSettingHideGoodAndBadQuantityFields();

        bool GetSettingAutomaticLogoutAfterOperationStart();

        bool GetSettingRequireNotes();
        /// <summary>
        /// Unlike the typed getters above, this one and the next take a definition string and
        /// return the whole setting record. This one reads a PMF Setting; the next returns a
        /// production system setting entity.
        /// </summary>
        Setting GetPMFSetting(string definition);
        ProductionSetting GetProductionSetting(string definition);
    }
}
