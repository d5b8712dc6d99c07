/*
 * Stores per-year JPK_KR_PD settings as a common user setting and handles Read, Update and
 * Validation for them in the metadata operation pipeline. Each setting is addressed by the module
 * code from the ModuleCode parameter, the fixed key JPK_KR_PD_Settings, and a name built from the
 * Id parameter. Read returns the stored value, or initial data when none exists. Validation
 * compares stored and incoming values and adds a warning when key parameters change while accounts
 * of that year already carry JPK markers. Update first logs each changed field to the operations
 * history and telemetry, but only for the current year, and then saves the new value.
 */
using PrilaDex.Users.Interfaces.Services;
using FluentValidation;
using PrilaDex.Common.Application;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.Entities;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.FK.Api.Interfaces;
using PrilaDex.FK.Api.Interfaces.DTO;
using PrilaDex.FK.Api.Interfaces.Metadata.DTO;
using PrilaDex.FK.Api.Interfaces.Repositories;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace PrilaDex.FK.Api.ApplicationLayer.Server.Services
{
    /// <summary>
    /// Serwis zarządzający ustawieniami JPK_KR_PD
    /// </summary>
    public class JPK_KR_PD_SettingsDataOperationsService : IDataOperationsService
    {
        #region Fields
        private readonly IMetadataDTOFactory _metadataDTOFactory;
        private readonly IXmlCreationService _xmlCreationService;
        private readonly ICommonUserSettingsRepository _userSettingsRepository;
        private readonly IGenericRepository<AccountMarkersDTO> _accountsMarkersRepository;
        private readonly IUserOperationsHistoryService _userOperationsHistoryService;
        private readonly ILoginService _loginService;
        /// <summary>
        /// Decides whether Update writes history: the request's Id must equal the current year id.
        /// </summary>
        private readonly IDateProvider _dateProvider;
        /// <summary>
        /// Used only for change events; any failure is traced and swallowed in
        /// TelemetryTrackPageView.
        /// </summary>
        private readonly ITelemetryLimitedService _telemetryService;
        #endregion

        /// <summary>
        /// Dane, na których mogą być wykonywane operacje, określone ścieżkami XPath
        /// </summary>
        public static IList<string> DataXPaths => new[] { XPathExtensions.JoinWithRoot("JPK_KR_PD_Settings") };

        #region JPK_KR_PD_SettingsDataOperationsService constructor

        /// <summary>
        /// Tworzy nową instancję <see cref="JPK_KR_PD_SettingsDataOperationsService"/>
        /// </summary>
        public JPK_KR_PD_SettingsDataOperationsService(
            IMetadataDTOFactory metadataDTOFactory,
            IXmlCreationService xmlCreationService,
            ICommonUserSettingsRepository userSettingsRepository,
            IGenericRepository<AccountMarkersDTO> accountsMarkersRepository,
            IUserOperationsHistoryService userOperationsHistoryService,
            ILoginService loginService,
            IDateProvider dateProvider,
            ITelemetryLimitedService telemetryService)
        {
            _metadataDTOFactory = metadataDTOFactory;
            _xmlCreationService = xmlCreationService;
            _userSettingsRepository = userSettingsRepository;
            _accountsMarkersRepository = accountsMarkersRepository;
            _userOperationsHistoryService = userOperationsHistoryService;
            _loginService = loginService;
            _dateProvider = dateProvider;
            _telemetryService = telemetryService;
        }
        #endregion

        #region IDataOperationsService

        /// <inheritdoc />
        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // The data path is ignored. Unlisted names return false, not the warning used by
            // ExecuteOperation.
            switch (operationArgs.OperationName)
            {
                case OperationNames.Read:
                case OperationNames.Update:
                case OperationNames.Validation:
                    return new OperationResult(operationArgs, true);
                default:
                    return new OperationResult(operationArgs, false);
            }
        }

        /// <inheritdoc />
        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // Each operation runs inside a new OperationContext, which is disposed when its branch
            // returns or throws.
            using (var operationContext = new OperationContext())
            {
                switch (operationArgs.OperationName)
                {
                    case OperationNames.Read:
                        return ExecuteRead(operationArgs);
                    case OperationNames.Update:
                        return ExecuteUpdate(operationArgs);
                    case OperationNames.Validation:
                        return Validation(operationArgs);
                    default:
                        return ExecuteOperationNotImplemented(operationArgs);
                }
            }
        }
        /// <summary>
        /// The result data is also written into operationArgs.Data, so both carry the same value.
        /// </summary>
        private OperationResult ExecuteRead(ExecuteOperationArgs operationArgs)
        {
            var moduleCode = operationArgs.GetParam<string>("ModuleCode");
            var jpkSettings = _userSettingsRepository.ReadSetting(default(int?), moduleCode, "JPK_KR_PD_Settings", GetYearSettingsKey(operationArgs));
            if (jpkSettings == null)
            {
                operationArgs.Data = _xmlCreationService.GetInitialData("JPK_KR_PD_Settings");
            }
            else
            {
                operationArgs.Data = jpkSettings.Value;
            }
            return new OperationResult(operationArgs, operationArgs.Data);
        }
        /// <summary>
        /// With no stored setting the result is a plain success, because there is no earlier value
        /// that could conflict with existing markers.
        /// </summary>
        private OperationResult Validation(ExecuteOperationArgs operationArgs)
        {
            var moduleCode = operationArgs.GetParam<string>("ModuleCode");
            var jpkSettings = _userSettingsRepository.ReadSetting(default(int?),
                moduleCode,
                "JPK_KR_PD_Settings",
                GetYearSettingsKey(operationArgs))?.Value;

            if (jpkSettings != null)
            {
                // dataSettings holds the stored values and metaDataSettings holds the incoming
                // ones from the request.
                var dataSettings = _metadataDTOFactory.CreateFromData<JPK_KR_PD_Settings>(jpkSettings);
                var metaDataSettings = _metadataDTOFactory.Create<JPK_KR_PD_Settings>(operationArgs, true);

                #region Validation

                if (metaDataSettings != null && dataSettings != null)
                {
                    var dataBalanceArrangement = ((ISimpleTypeWrapper<int>)dataSettings.BalanceArrangement)?.Value;
                    var metaDataBalanceArrangement = ((ISimpleTypeWrapper<int>)metaDataSettings.BalanceArrangement)?.Value;
                    var dataProfitAndLossArrangement = ((ISimpleTypeWrapper<int>)dataSettings.ProfitAndLossArrangement)?.Value;
                    var metaDataProfitAndLossArrangement = ((ISimpleTypeWrapper<int>)metaDataSettings.ProfitAndLossArrangement)?.Value;
                    var dataUnitType = ((ISimpleTypeWrapper<string>)dataSettings.UnitType)?.Value;
                    var metDataUnitType = ((ISimpleTypeWrapper<string>)metaDataSettings.UnitType)?.Value;

                    // Each field counts as unchanged when the values match or the stored one is
                    // absent. For the int fields, null or a negative stored value is treated as
                    // absent, since !(x >= 0) is true for both. Example: stored BalanceArrangement
                    // -1 and incoming 2 is unchanged; stored 1 and incoming 2 is a change. For
                    // UnitType, a null or empty stored value is absent.
                    bool unchanged = (metaDataBalanceArrangement == dataBalanceArrangement || !(dataBalanceArrangement >= 0))
                        && (metaDataProfitAndLossArrangement == dataProfitAndLossArrangement || !(dataProfitAndLossArrangement >= 0))
                        && (metDataUnitType == dataUnitType || string.IsNullOrEmpty(dataUnitType));

                    if (!unchanged)
                    {
                        int yearId = operationArgs.GetParam<int>("Id");
                        // Any is enough here, because it only matters whether at least one account
                        // of the year has any of the three JPK markers.
                        var existPZReferenceMarkers = _accountsMarkersRepository
                            .Read(m =>
                                    m.YearId == yearId
                                    && (m.JpkMarkerKR1 != null || m.JpkMarkerKR2 != null || m.JpkMarkerPD != null))
                            .Any();
                        // The warning is attached to the incoming DTO, which is the one passed to
                        // GetResult below.
                        if (existPZReferenceMarkers)
                        {
                            ((Common.Metadata.ApplicationLayer.Server.Tools.MetadataDTOWrapper)metaDataSettings).AddWarning(JPK_KR_PD_SettingsDataOperationsService.ParametersChangeWarningString);
                        }
                    }
                }
                #endregion

                // The result is built from the incoming settings whether or not a warning was
                // added.
                return _metadataDTOFactory.GetResult(metaDataSettings, operationArgs);

            }
            return new OperationResult(operationArgs, true);
        }
        /// <summary>
        /// Joins two sentences with Environment.NewLine into one warning text.
        /// </summary>
        private static string ParametersChangeWarningString
        {
            get {
                return string.Join(Environment.NewLine, "Na podstawie wcześniej wybranych parametrów zostały już przypisane znaczniki do kont.",
                         "Zmiana parametrów spowoduje konieczność ponownej weryfikacji poprawności przypisań.");
            }
        }
        /// <summary>
        /// History is written before SaveSetting because SaveJpkSettingsUserOperationsHistory
        /// compares against the stored value, which the save overwrites.
        /// </summary>
        private OperationResult ExecuteUpdate(ExecuteOperationArgs operationArgs)
        {
            var moduleCode = operationArgs.GetParam<string>("ModuleCode");
            SaveJpkSettingsUserOperationsHistory(moduleCode, operationArgs);
            // The string form of Data is stored, and null Data saves a null value.
            var newValue = operationArgs.Data?.ToString();
            
            var setting = new CommonUserSetting()
            {
                App = moduleCode,
                SettingKey = "JPK_KR_PD_Settings",
                SettingName = GetYearSettingsKey(operationArgs),
                Value = newValue
            };
            _userSettingsRepository.SaveSetting(setting);

            return new OperationResult(operationArgs, true) { BreakOperationsSequence = true };
        }
        #endregion

        /// <inheritdoc />
        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            return GetOperations(dataXPath).GetOperationByName(operationName);
        }

        /// <inheritdoc />
        public IList<DataOperation> GetOperations(string dataXPath)
        {
            // The same three operations are listed for any path, with no tags.
            var ret = new List<DataOperation>
            {
                new DataOperation(dataXPath, OperationNames.Read),
                new DataOperation(dataXPath, OperationNames.Update),
                new DataOperation(dataXPath, OperationNames.Validation)
            };
            return ret;
        }

        private OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs, $"Operacja '{operationArgs.OperationName}' nie jest zaimplementowana", MessageSeverity.Warning);
        }

        /// <summary>
        /// Example: Id 15 gives the setting name YearId:15, so each year has its own stored
        /// setting.
        /// </summary>
        private string GetYearSettingsKey(ExecuteOperationArgs operationArgs)
        {
            int yearId = operationArgs.GetParam<int>("Id");
            return $"YearId:{yearId}";
        }

        private int GetYearIdFromArgs(ExecuteOperationArgs operationArgs)
        {
            return operationArgs.GetParam<int>("Id");
        }
        
        /// <summary>
        /// Returns early for any year other than the current one, so edits to other years leave no
        /// history and no telemetry.
        /// </summary>
        private void SaveJpkSettingsUserOperationsHistory(string moduleCode, ExecuteOperationArgs operationArgs)
        {         
            if(_dateProvider.GetCurrentYearId() != GetYearIdFromArgs(operationArgs))
            {
                return;
            }

            var jpkSettings = _userSettingsRepository.ReadSetting(
                default(int?), 
                moduleCode, 
                "JPK_KR_PD_Settings", 
                GetYearSettingsKey(operationArgs)
                )?.Value;

            // When nothing is stored yet, the comparison is against default settings created by
            // name, so the first save logs every field that differs from those defaults.
            var oldJpkSettings = jpkSettings == null
                                 ? _metadataDTOFactory.Create<JPK_KR_PD_Settings>("JPK_KR_PD_Settings", true)
                                 : _metadataDTOFactory.CreateFromData<JPK_KR_PD_Settings>(jpkSettings);
            var newJpkSettings = _metadataDTOFactory.Create<JPK_KR_PD_Settings>(operationArgs, true);

            var currentYear = _dateProvider.GetCurrentYear();
            var login = _loginService.CurrentUser.Login.Substring(_loginService.CurrentUser.Login.IndexOf(@"\") + 1);
            // Each of the four fields is compared by Value. A change yields one history record
            // and, except when the flat-rate flag is switched off, one telemetry event; both use
            // DisplayValue for readable text.
            if(!newJpkSettings.BalanceArrangement.Value.Equals(oldJpkSettings.BalanceArrangement.Value))
            {
                SaveUserOperationsHistory(moduleCode, currentYear, login, $"Zmieniono [układ bilansu]: z \"{oldJpkSettings.BalanceArrangement.DisplayValue}\" na \"{newJpkSettings.BalanceArrangement.DisplayValue}\"");
                TelemetryTrackPageView("układ bilansu", oldJpkSettings.BalanceArrangement.DisplayValue, newJpkSettings.BalanceArrangement.DisplayValue);
            }
            if (!newJpkSettings.ProfitAndLossArrangement.Value.Equals(oldJpkSettings.ProfitAndLossArrangement.Value))
            {
                SaveUserOperationsHistory(moduleCode, currentYear, login, $"Zmieniono [układ RZiS]: z \"{oldJpkSettings.ProfitAndLossArrangement.DisplayValue}\" na \"{newJpkSettings.ProfitAndLossArrangement.DisplayValue}\"");
                TelemetryTrackPageView("układ RZiS", oldJpkSettings.ProfitAndLossArrangement.DisplayValue, newJpkSettings.ProfitAndLossArrangement.DisplayValue);
            }
            if (!newJpkSettings.UnitType.Value.Equals(oldJpkSettings.UnitType.Value))
            {
                SaveUserOperationsHistory(moduleCode, currentYear, login, $"Zmieniono [Typ jednostki]: z \"{oldJpkSettings.UnitType.DisplayValue}\" na \"{newJpkSettings.UnitType.DisplayValue}\"");
                TelemetryTrackPageView("typ jednostki", oldJpkSettings.UnitType.DisplayValue, newJpkSettings.UnitType.DisplayValue);
            }
            if (!newJpkSettings.FlatRateTaxPayer.Value.Equals(oldJpkSettings.FlatRateTaxPayer.Value))
            {
                // The flag is shown as zaznaczone when set and as an empty string when cleared.
                // Telemetry is sent only when it becomes set, so clearing it shows up in history
                // alone.
                var oldValue = oldJpkSettings.FlatRateTaxPayer.Value ? "zaznaczone" : "";
                var newValue = newJpkSettings.FlatRateTaxPayer.Value ? "zaznaczone" : "";
                SaveUserOperationsHistory(moduleCode, currentYear, login, $"Zmieniono [EST]: z \"{oldValue}\" na \"{newValue}\"");
                if(newJpkSettings.FlatRateTaxPayer.Value)
                {
                    TelemetryTrackPageView("Pole wyboru EST", "niezaznaczone", "zaznaczone");
                }
            }
        }

        /// <summary>
        /// A null value becomes a single space, and equal values send nothing. Example: old null
        /// and new A become a space and A, which differ, so one event is sent. Any exception is
        /// only traced, so telemetry cannot make Update fail.
        /// </summary>
        private void TelemetryTrackPageView(string properyty, string oldValue, string newValue)
        {
            try
            {
                if(oldValue == null)
                {
                    oldValue = " ";
                }
                if(newValue == null)
                {
                    newValue = " ";
                }
                if (String.Equals(oldValue, newValue))
                {
                    return;
                }

                var customProperties = new Dictionary<string, string>
                {
                    {properyty , "Zmieniono z " + oldValue + " na " + newValue}
                };
                // Each change counts as one page view under a single shared name, and the property
                // carries the old and new values.
                _telemetryService.TrackLimitedQuantityPageView("Zmiana parametrów JPK_KR_PD", 1, customProperties);
            }
            catch (Exception e)
            {
                Trace.WriteLine("Trace >> " + e.Message + " " + e.InnerException?.Message + " " + e.StackTrace);
            }
        }
        /// <summary>
        /// Writes one record with fixed category and action texts. The description holds the
        /// change, the year is the current year text, and the remaining arguments are empty or
        /// zero.
        /// </summary>
        private void SaveUserOperationsHistory(string moduleCode, string currentYear, string login, string description)
        {
            _userOperationsHistoryService.AddNewRecord(
                login, 
                "Ustawienia", 
                "Modyfikacja", 
                "", 
                "", 
                "", 
                "", 
                "Parametry JPK_KR_PD", 
                description, 
                moduleCode, 
                0, 
                currentYear,
                "",
                null);
        }
    }
}
