/*
 * Reads application settings from the Settings table, each by a name taken with nameof from the
 * matching identifier. Renaming that identifier therefore changes the key looked up. Each getter
 * parses the row's Value as an enum or a bool and falls back to a fixed default when the row is
 * missing, its Value is null or parsing fails. Every call opens a new context and queries the
 * database again, with no caching.
 */
using Symfonia.MF.Reports.Data.DbContext;
using Symfonia.MF.Reports.Models;
using ProductionSetting = Symfonia.MF.Reports.Entities.ProductionSysSetting;
using Symfonia.MF.Reports.Models.Settings;
using PrilaDex.Reports.Services.Interfaces.Settings;
using System;
using System.Linq;
using static Symfonia.MF.Reports.Models.ProductionBegin;

namespace PrilaDex.Reports.Services.Services.Settings
{
    public partial class SettingsService : ISettingsService
    {
        /// <summary>
        /// Enum.TryParse accepts member names as well as numeric strings. For example, "XGA" gives
        /// Resolution.XGA, and "7" parses to (Resolution)7 even if no member has that value.
        /// Anything unparseable falls back to WXGA.
        /// </summary>
        public Resolution GetSettingResolution()
        {
            string queryResult = GetPMFSetting(nameof(Resolution))?.Value;

            if (queryResult != null && Enum.TryParse(queryResult, out Resolution result))
            {
                return result;
            }

            return Resolution.WXGA;
        }

        /// <summary>
        /// Falls back to PresentationBomItem.All when the setting is absent or not a valid enum
        /// text.
        /// </summary>
        public PresentationBomItem GetSettingPresentationBomItem()
        {
            string queryResult = GetPMFSetting(nameof(PresentationBomItem))?.Value;

            if (queryResult != null && Enum.TryParse(queryResult, out PresentationBomItem result))
            {
                return result;
            }

            return PresentationBomItem.All;
        }

        /// <summary>
        /// Falls back to UserOperationsViewType.IconView when the setting is absent or unparseable.
        /// </summary>
        public UserOperationsViewType GetSettingUserOperationsViewType()
        {
            string queryResult = GetPMFSetting(nameof(UserOperationsViewType))?.Value;

            if (queryResult != null && Enum.TryParse(queryResult, out UserOperationsViewType result))
            {
                return result;
            }

            return UserOperationsViewType.IconView;
        }

        /// <summary>
        /// bool.TryParse accepts only "True" or "False", in any case and with surrounding
        /// whitespace. For example, " true " gives true, while "1" or "yes" fail and give the
        /// default false; every bool getter below follows the same rule.
        /// </summary>
        public bool GetSettingAskForProductLabelPrint()
        {
            string queryResult = GetPMFSetting(nameof(AskForProductLabelPrint))?.Value;

            if (queryResult != null && bool.TryParse(queryResult, out bool result))
            {
                return result;
            }

            return false;
        }

        public bool GetSettingCanSelectUnassignedMachines()
        {
            string queryResult = GetPMFSetting(nameof(CanSelectUnassignedMachines))?.Value;

            if (queryResult != null && bool.TryParse(queryResult, out bool result))
            {
                return result;
            }

            return false;
        }

        public bool GetSettingCanStartNewOperationWhenPrecedesorIsNotFinished()
        {
            string queryResult = GetPMFSetting(nameof(CanStartNewOperationWhenPrecedesorIsNotFinished))?.Value;

            if (queryResult != null && bool.TryParse(queryResult, out bool result))
            {
                return result;
            }

            return false;
        }

        public bool GetSettingPrinterSelectionEnabled()
        {
            string queryResult = GetPMFSetting(nameof(PrinterSelectionEnabled))?.Value;

            if (queryResult != null && bool.TryParse(queryResult, out bool result))
            {
                return result;
            }

            return false;
        }

        public bool GetSettingShowTaskBar()
        {
            string queryResult = GetPMFSetting(nameof(ShowTaskBar))?.Value;

            if (queryResult != null && bool.TryParse(queryResult, out bool result))
            {
                return result;
            }

            return false;
        }

        public bool GetSettingShowWorkerCodeOnDocuments()
        {
            string queryResult = GetPMFSetting(nameof(ShowWorkerCodeOnDocuments))?.Value;

            if (queryResult != null && bool.TryParse(queryResult, out bool result))
            {
                return result;
            }

            return false;
        }

        public bool GetSettingUseOleAutomationIntegration()
        {
            string queryResult = GetPMFSetting(nameof(UseOleAutomationIntegration))?.Value;

            if (queryResult != null && bool.TryParse(queryResult, out bool result))
            {
                return result;
            }

            return false;
        }

        public bool GetSettingWorkWithExternalKeyboard()
        {
            string queryResult = GetPMFSetting(nameof(WorkWithExternalKeyboard))?.Value;

            if (queryResult != null && bool.TryParse(queryResult, out bool result))
            {
                return result;
            }

            return false;
        }

        public bool GetSettingWorkWithMouse()
        {
            string queryResult = GetPMFSetting(nameof(WorkWithMouse))?.Value;

            if (queryResult != null && bool.TryParse(queryResult, out bool result))
            {
                return result;
            }

            return false;
        }

        public bool GetSettingAllowMultiSession()
        {
            string queryResult = GetPMFSetting(nameof(AllowMultiSession))?.Value;

            if (queryResult != null && bool.TryParse(queryResult, out bool result))
            {
                return result;
            }

            return false;
        }

        public bool GetSettingRequireGoodOrBadQuantity()
        {
            string queryResult = GetPMFSetting(nameof(RequireGoodOrBadQuantity))?.Value;

            if (queryResult != null && bool.TryParse(queryResult, out bool result))
            {
                return result;
            }

            return false;
        }

        public bool GetSettingHideGoodAndBadQuantityFields()
        {
            string queryResult = GetPMFSetting(nameof(HideGoodAndBadQuantityFields))?.Value;

            if (queryResult != null && bool.TryParse(queryResult, out bool result))
            {
                return result;
            }

            return false;
        }

        public bool GetSettingAutomaticLogoutAfterOperationStart()
        {
            string queryResult = GetPMFSetting(nameof(AutomaticLogoutAfterOperationStart))?.Value;

            if (queryResult != null && bool.TryParse(queryResult, out bool result))
            {
                return result;
            }

            return false;
        }

        public bool GetSettingRequireNotes()
        {
            string queryResult = GetPMFSetting(nameof(RequireNotes))?.Value;

            if (queryResult != null && bool.TryParse(queryResult, out bool result))
            {
                return result;
            }

            return false;
        }

        /// <summary>
        /// Returns the first row whose Name equals the given text, or null when there is none. The
        /// callers above turn that null into their defaults.
        /// </summary>
        public Setting GetPMFSetting(string definition)
        {
            using ProductionDbContext context = new();

            return context.Settings.FirstOrDefault(x => x.Name == definition);
        }

        /// <summary>
        /// Same lookup against ProductionSettings, matching on Key instead of Name and returning
        /// the ProductionSysSetting entity, or null.
        /// </summary>
        public ProductionSetting GetProductionSetting(string definition)
        {
            using ProductionDbContext context = new();

            return context.ProductionSettings.FirstOrDefault(x => x.Key == definition);
        }
    }
}
