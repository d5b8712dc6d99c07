/*
 * Serves the charging-interest form's data operations by sending each named operation to a
 * handler. Each handler rebuilds a ChargingInterest DTO from the request, changes it and returns
 * it. Reading fills the statutory interest rate rows for the requested subject, plus three
 * suggested values taken from stored user settings. Update writes the rows and those settings
 * back. Rows added or removed on the form exist only in the DTO until Update, which deletes
 * database rows whose Id is no longer present and then saves the remaining rows. Saving the
 * settings ends by raising a change event.
 */
using Prism.Ioc;
using PrilaDex.Common.Business.Interfaces.ChargingInterest;
using PrilaDex.Common.Business.Interfaces.ChargingInterest.Entity;
using PrilaDex.Common.Business.Interfaces.Metadata.DTO;
using PrilaDex.Common.Business.Interfaces.Metadata.Repositories;
using PrilaDex.Common.Business.Interfaces.Settings.Enums;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.Entities;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Tools;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Business.Infrastructure.Dictionaries.Repositories;


namespace PrilaDex.Common.Business.ApplicationLayer.Server.ChargingInterest.Services
{
    public class ChargingInterestDataOperationsService : IDataOperationsService
    {
        private readonly IMetadataDTOFactory metadataDTOFactory;
        private readonly IXmlCreationService xmlCreationService;
        private IStatutoryInterestRateRepository statutoryInterestRateRepository;
        private ICommonUserSettingsRepository commonUserSettingsRepository;
        /// <summary>
        /// App name and setting name shared by ExecuteRead and SaveAdditionalSettings, so the
        /// settings written on Update are the ones found on the next Read.
        /// </summary>
        private string ChargingInterestAppName = "Common";
        readonly string ChargingInterestSettingName = "Naliczanie Odsetek";
        private readonly IChargingInterestChangeService chargingInterestChangeService;
        private Infrastructure.Dictionaries.Repositories.CustomDictionaryElementsRepository customDictionaryElementsRepository;

        public ChargingInterestDataOperationsService(
          IMetadataDTOFactory metadataDTOFactory,
          IXmlCreationService xmlCreationService,
          IStatutoryInterestRateRepository statutoryInterestRateRepository,
          ICommonUserSettingsRepository commonUserSettingsRepository,
          CustomDictionaryElementsRepository customDictionaryElementsRepository,
          IChargingInterestChangeService chargingInterestChangeService)
        {
            this.metadataDTOFactory = metadataDTOFactory;
            this.xmlCreationService = xmlCreationService;
            this.statutoryInterestRateRepository = statutoryInterestRateRepository;
            this.commonUserSettingsRepository = commonUserSettingsRepository;
            this.customDictionaryElementsRepository = customDictionaryElementsRepository;
            this.chargingInterestChangeService = chargingInterestChangeService;
        }

        /// <summary>
        /// Reports every operation as executable by returning true as the result data, whatever the
        /// arguments.
        /// </summary>
        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs, (object)true);
        }

        /// <summary>
        /// Fallback for operation names the switch does not handle; it returns an error-severity
        /// result whose Polish message names the operation and its data path.
        /// </summary>
        public OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs, "Operacja '" + operationArgs.OperationName + "' dla danych '" + operationArgs.DataXPath + "' nie jest zaimplementowana", MessageSeverity.Error, (string)null);
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // Names must match exactly. Both list edits share one handler, which tells them apart
            // by name again. Undo returns a result with no data and changes nothing here.
            switch (operationArgs.OperationName)
            {
                case "Read":
                    return this.ExecuteRead(operationArgs);
                case "AddItemToList":
                case "RemoveItemsFromList":
                    return this.ExecuteAddOrRemove(operationArgs);
                case "Validation":
                    return this.ExecuteValidation(operationArgs);
                case "Update":
                    return this.ExecuteUpdate(operationArgs);
                case "ValueChanged":
                    return this.ExecuteValueChanged(operationArgs);
                case "Undo":
                    return new OperationResult(operationArgs);
                default:
                    return this.ExecuteOperationNotImplemented(operationArgs);
            }
        }

        private OperationResult ExecuteRead(ExecuteOperationArgs operationArgs)
        {
            // The request data is replaced with the initial XML for the first element of the data
            // path before the DTO is created from it, so whatever the caller sent is not used for
            // reading.
            operationArgs.Data = (object)this.xmlCreationService.GetInitialData(operationArgs.DataXPath.GetFirstElement());
            Interfaces.Metadata.DTO.ChargingInterest result = this.metadataDTOFactory.Create<Interfaces.Metadata.DTO.ChargingInterest>(operationArgs, true);

            object chargingInterestSubject;
            operationArgs.OperationParams.TryGetValue("ChargingInterestSubject", out chargingInterestSubject);
            object showAdditionalSettings;
            operationArgs.OperationParams.TryGetValue("ShowAdditionalSettings", out showAdditionalSettings);
            // The flag is set only when the parameter is present and of the ShowAdditionalSettings
            // type; otherwise the DTO keeps the value the initial data gave it.
            if (showAdditionalSettings is ShowAdditionalSettings)
            {
                if ((ShowAdditionalSettings)showAdditionalSettings == ShowAdditionalSettings.Show)
                {
                    result.ShowAdditionalSettings.Value = true;
                }
                else
                {
                    result.ShowAdditionalSettings.Value = false;
                }
            }
            // Only Company loads its own rates. Any other subject, and a missing one, falls
            // back to the NaturalPerson rates.
            if (chargingInterestSubject != null && (ChargingInterestSubject)chargingInterestSubject == ChargingInterestSubject.Company)
            {
                foreach (var sir in this.statutoryInterestRateRepository.GetStatutoryInterestRatetData((ChargingInterestSubject)chargingInterestSubject))
                {
                    var newItem = result.StatutoryInterestRatesData.AddNew<Interfaces.Metadata.DTO.Subjects.StatutoryInterestRate>();
                    newItem.Id.Value = sir.Id;
                    newItem.Date.Value = sir.Date;
                    newItem.Yearly.Value = sir.Yearly;
                    newItem.Daily.Value = sir.Daily;
                    // The stored Int16 becomes the description text the form shows. Any value
                    // other than Yearly is shown as Daily.
                    newItem.InterestPeriodType.Value = sir.InterestPeriodType == (Int16)InterestPeriodType.Yearly ? InterestPeriodType.Yearly.GetDescription() : InterestPeriodType.Daily.GetDescription();
                    newItem.InterestSubject.Value = sir.InterestSubject;
                }
            }
            else
            {
                // Same row mapping as the Company branch, fed with the NaturalPerson rates.
                foreach (var sir in this.statutoryInterestRateRepository.GetStatutoryInterestRatetData(ChargingInterestSubject.NaturalPerson))
                {
                    var newItem = result.StatutoryInterestRatesData.AddNew<Interfaces.Metadata.DTO.Subjects.StatutoryInterestRate>();
                    newItem.Id.Value = sir.Id;
                    newItem.Date.Value = sir.Date;
                    newItem.Yearly.Value = sir.Yearly;
                    newItem.Daily.Value = sir.Daily;
                    newItem.InterestPeriodType.Value = sir.InterestPeriodType == (Int16)InterestPeriodType.Yearly ? InterestPeriodType.Yearly.GetDescription() : InterestPeriodType.Daily.GetDescription();
                    newItem.InterestSubject.Value = sir.InterestSubject;
                }
            }

            // Reads one stored setting per ChargingInterestSettings member, keyed by the member's
            // description under the fixed app and setting names, with null as the first argument.
            // Members with nothing stored are dropped, so a missing key shows up below as a null
            // lookup.
            var chargingInterestSetting = Enum.GetValues(typeof(ChargingInterestSettings)).Cast<ChargingInterestSettings>()
                .Select(s => commonUserSettingsRepository.ReadSetting(null, ChargingInterestAppName, s.GetDescription(), ChargingInterestSettingName)).Where(s => s != null).ToList();

            // Each of the three suggested values must have a stored setting, or Read fails with
            // ChargingInterestSettingsException. A stored value that is present but not a valid
            // integer becomes 0 instead: " 14 " gives 14 after trimming, while "abc" gives 0.
            var paymentdate = chargingInterestSetting.Where(y => y.SettingKey == ChargingInterestSettings.PaymentDate.GetDescription()).Select(y => y.Value).FirstOrDefault();
            if (paymentdate != null)
            {
                Int32 settingPaymentdate;
                result.SuggestedPaymentDate.Value = Int32.TryParse(paymentdate.ToString().Trim(), out settingPaymentdate) ? settingPaymentdate : 0;
            }
            else
            {
                throw new ChargingInterestSettingsException("Błąd odczytu ustawień naliczania odsetek  - podpowiadany termin płatności");
            }

            var chargingInterestMethod = chargingInterestSetting.Where(y => y.SettingKey == ChargingInterestSettings.InterestRateType.GetDescription()).Select(y => y.Value).FirstOrDefault();
            if (chargingInterestMethod != null)
            {
                Int32 settingChargingInterestMethod;
                result.SuggestedChargingInterestMethod.Value = Int32.TryParse(chargingInterestMethod.ToString().Trim(), out settingChargingInterestMethod) ? settingChargingInterestMethod : 0;
            }
            else
            {
                throw new ChargingInterestSettingsException("Błąd odczytu ustawień naliczania odsetek  - typ odsetek");
            }

            var interestRate = chargingInterestSetting.Where(y => y.SettingKey == ChargingInterestSettings.InterestRate.GetDescription()).Select(y => y.Value).FirstOrDefault();
            if (interestRate != null)
            {
                decimal settingInterestRate;
                // Dots are turned into commas before parsing with the current culture, so a value
                // stored as "0.5" is parsed as "0,5"; text that still fails to parse becomes 0.
                result.SuggestedInterestRate.Value = decimal.TryParse(interestRate.ToString().Trim().Replace('.', ','), out settingInterestRate) ? settingInterestRate : 0;
            }
            else
            {
                throw new ChargingInterestSettingsException("Błąd odczytu ustawień naliczania odsetek  - stopa dziennie");
            }
            // Returns the DTO's XML directly, not through metadataDTOFactory.GetResult as the
            // other handlers do.
            return new OperationResult(operationArgs, ((MetadataDTOWrapper)result).Xml);
        }

        private OperationResult ExecuteAddOrRemove(ExecuteOperationArgs operationArgs)
        {
            Interfaces.Metadata.DTO.ChargingInterest data = this.metadataDTOFactory.Create<Interfaces.Metadata.DTO.ChargingInterest>(operationArgs, true);
            // Row indexes of the selected rows; when the parameter is absent, the remove branch
            // does nothing.
            IEnumerable<int> selectedItems = operationArgs.GetParam<IEnumerable<int>>("SelectedItems", (IEnumerable<int>)null);
            if (operationArgs.OperationName == "AddItemToList")
            {
                var newItem = data.StatutoryInterestRatesData.AddNew<Interfaces.Metadata.DTO.Subjects.StatutoryInterestRate>();
                // New rows start dated now and typed as Yearly. The Id is left at its
                // default, so on save the row is treated as new.
                newItem.Date.Value = DateTime.Now;
                newItem.InterestPeriodType.Value = InterestPeriodType.Yearly.GetDescription();
            }
            else if (operationArgs.OperationName == "RemoveItemsFromList" && selectedItems != null)
            {
                // Indexes are deleted from highest to lowest, so each deletion leaves the lower
                // indexes pointing at their rows. For selected {1, 3}, row 3 goes first, then row
                // 1. In ascending order, deleting 1 first would move the old row 3 to index 2.
                foreach (int x in ((IEnumerable<int>)selectedItems.OrderByDescending<int, int>((Func<int, int>)(x => x))).ToList<int>())
                {
                    int id = data.StatutoryInterestRatesData.Get<Interfaces.Metadata.DTO.Subjects.StatutoryInterestRate>(x).Id.Value;
                    // Deletion happens only in the DTO; the database row goes away on Update, when
                    // RemoveStatutoryInterestRateData finds its Id missing from the form.
                    data.StatutoryInterestRatesData.Delete(x);
                }
            }
            return this.metadataDTOFactory.GetResult((IComplexTypeWrapper)data, operationArgs, (Dictionary<string, object>)null);
        }

        private OperationResult ExecuteValueChanged(ExecuteOperationArgs operationArgs)
        {
            Interfaces.Metadata.DTO.ChargingInterest result = this.metadataDTOFactory.Create<Interfaces.Metadata.DTO.ChargingInterest>(operationArgs, true);
            // Without EventParams the DTO is returned unchanged.
            if (operationArgs.OperationParams.ContainsKey("EventParams"))
            {
                ExecuteEventOperationParams eventOperationParams = operationArgs.OperationParams["EventParams"] as ExecuteEventOperationParams;
                // Row 0 only serves to test whether the changed path names one of the four rate
                // columns; the row actually edited is then found from the path itself.
                var statutoryInterestRateRow = result.StatutoryInterestRatesData.Get<Interfaces.Metadata.DTO.Subjects.StatutoryInterestRate>(0);
                if(statutoryInterestRateRow.Date.IsField(eventOperationParams.FieldPath, true)|| statutoryInterestRateRow.Yearly.IsField(eventOperationParams.FieldPath, true)|| statutoryInterestRateRow.Daily.IsField(eventOperationParams.FieldPath, true)||statutoryInterestRateRow.InterestPeriodType.IsField(eventOperationParams.FieldPath, true))
                {
                    statutoryInterestRateRow = result.StatutoryInterestRatesData.GetRowByPath<Interfaces.Metadata.DTO.Subjects.StatutoryInterestRate>(eventOperationParams.FieldPath);
                    // Yearly and Daily are kept in step on a 365-day year: entering Yearly 10.95
                    // sets Daily to 0.03, and entering Daily 0.03 sets Yearly to 10.95. Changes to
                    // Date or InterestPeriodType pass the check above but recompute nothing.
                    if (statutoryInterestRateRow.Yearly.IsField(eventOperationParams.FieldPath, true))
                    {
                        statutoryInterestRateRow.Daily.Value = statutoryInterestRateRow.Yearly.Value / 365;
                    }
                    else if ((statutoryInterestRateRow.Daily.IsField(eventOperationParams.FieldPath, true)))
                    {
                        statutoryInterestRateRow.Yearly.Value = statutoryInterestRateRow.Daily.Value * 365;
                    }
                }
            }
            return metadataDTOFactory.GetResult(result, operationArgs, null);
        }

        private OperationResult ExecuteValidation(ExecuteOperationArgs operationArgs)
        {
            Interfaces.Metadata.DTO.ChargingInterest value = this.metadataDTOFactory.Create<Interfaces.Metadata.DTO.ChargingInterest>(operationArgs, true);

            // DTO-level validation runs first; the loop then adds per-row field errors, and all of
            // them travel back in the result from GetResult.
            value.Validate();
            foreach (var item in value.StatutoryInterestRatesData.GetItems<Interfaces.Metadata.DTO.Subjects.StatutoryInterestRate>().ToList<Interfaces.Metadata.DTO.Subjects.StatutoryInterestRate>())
            {
                Decimal result1;
                // Each value is turned to text and parsed back as a decimal; if that fails, an
                // error is attached to the field.
                if (!Decimal.TryParse(item.Yearly.Value.ToString(), out result1))
                {
                    item
                        .Yearly.AddError("Nieprawidłowa wartość w polu 'Rocznie'.", (string)null);
                }
                Decimal result2;
                if (!Decimal.TryParse(item.Daily.Value.ToString(), out result2))
                {
                    item
                        .Daily.AddError("Nieprawidłowa wartość w polu 'Dziennie'", (string)null);
                }
                if (item.Yearly.Value > 9999.9999M)
                {
                    item
                        .Daily.AddError("Za duża wartość w polu 'Dziennie'.", (string)null);
                }
                
            }
            return this.metadataDTOFactory.GetResult((IComplexTypeWrapper)value, operationArgs, (Dictionary<string, object>)null);
        }

        private OperationResult ExecuteUpdate(ExecuteOperationArgs operationArgs)
        {
            Interfaces.Metadata.DTO.ChargingInterest data = this.metadataDTOFactory.Create<Interfaces.Metadata.DTO.ChargingInterest>(operationArgs, true);
            object chargingInterestSubject;
            operationArgs.OperationParams.TryGetValue("ChargingInterestSubject", out chargingInterestSubject);
            // Deletion runs before the upsert and both use the same subject; the settings are
            // saved last, whatever the subject.
            RemoveStatutoryInterestRateData(data, chargingInterestSubject);

            UpdateStatutoryInterestRateData(data, chargingInterestSubject);
            
            SaveAdditionalSettings(data);
            return this.metadataDTOFactory.GetResult((IComplexTypeWrapper)data, operationArgs, (Dictionary<string, object>)null);
        }

        private void RemoveStatutoryInterestRateData(Interfaces.Metadata.DTO.ChargingInterest data, object chargingInterestSubject)
        {
            var idsToDelete = new List<Int32>();
            IEnumerable<StatutoryInterestRateEntity> dbStatutoryInterestRateData = new List<StatutoryInterestRateEntity>();
            // Unlike Read, a null subject does not fall back to NaturalPerson here: no database
            // rows are fetched, so nothing is deleted.
            if (chargingInterestSubject != null)
            {
                dbStatutoryInterestRateData = this.statutoryInterestRateRepository.GetStatutoryInterestRatetData((ChargingInterestSubject)chargingInterestSubject);
            }
            foreach (var dbStatutoryInterestRate in dbStatutoryInterestRateData)
            {
                // A database row is kept when some form row carries its Id; rows added on the form
                // keep the default Id and match nothing here.
                if (!data.StatutoryInterestRatesData.GetItems<Interfaces.Metadata.DTO.Subjects.StatutoryInterestRate>().Any(x => x.Id.Value == dbStatutoryInterestRate.Id))
                {
                    idsToDelete.Add(dbStatutoryInterestRate.Id);
                }
            }
            // Called even when the list is empty.
            this.statutoryInterestRateRepository.RemoveStatutoryInterestRateData(idsToDelete);
        }

        private void UpdateStatutoryInterestRateData(Interfaces.Metadata.DTO.ChargingInterest data, object chargingInterestSubject)
        {
            var entitiesToSave = new List<StatutoryInterestRateEntity>();
            foreach (var newStatutoryInterestRate in data.StatutoryInterestRatesData.GetItems<Interfaces.Metadata.DTO.Subjects.StatutoryInterestRate>())
            {
                var entityToSave = new StatutoryInterestRateEntity();
                entityToSave.Id = newStatutoryInterestRate.Id.Value;
                entityToSave.Date = newStatutoryInterestRate.Date.Value;
                entityToSave.Yearly = newStatutoryInterestRate.Yearly.Value;
                // Daily is rounded to four decimals while Yearly is stored as entered, e.g. the
                // Daily value 0.0308219 that comes from Yearly 11.25 is saved as 0.0308.
                entityToSave.Daily = Math.Round(newStatutoryInterestRate.Daily.Value, 4);
                // Reverses the Read mapping: only the exact Yearly description becomes the Yearly
                // code, and any other text becomes the Daily code.
                entityToSave.InterestPeriodType = (Int16)(newStatutoryInterestRate.InterestPeriodType.Value == InterestPeriodType.Yearly.GetDescription() ? (int)InterestPeriodType.Yearly : (int)InterestPeriodType.Daily);
                entityToSave.InterestSubject = newStatutoryInterestRate.InterestSubject.Value;
                entitiesToSave.Add(entityToSave);
            }
            // With no subject, the built list is discarded and no rows are written.
            if (chargingInterestSubject != null)
            {
                this.statutoryInterestRateRepository.UpdateStatutoryInterestRateData((ChargingInterestSubject)chargingInterestSubject, entitiesToSave);
            }
        }

        private void SaveAdditionalSettings(Interfaces.Metadata.DTO.ChargingInterest data)
        {
            // Writes the three suggested values under the same app name, setting name and keys
            // that ExecuteRead looks up, as ToString text that Read parses back.
            var settingsToSave = new List<CommonUserSetting>
            {
                new CommonUserSetting
                {
                    App = this.ChargingInterestAppName,
                    SettingKey = ChargingInterestSettings.InterestRateType.GetDescription(),
                    Value = data.SuggestedChargingInterestMethod.Value.ToString(),
                    SettingName = this.ChargingInterestSettingName,
                    Irremovable = false,
                    LastUsed = false
                },
                new CommonUserSetting
                {
                    App = this.ChargingInterestAppName,
                    SettingKey = ChargingInterestSettings.InterestRate.GetDescription(),
                    Value = data.SuggestedInterestRate.Value.ToString(),
                    SettingName = this.ChargingInterestSettingName,
                    Irremovable = false,
                    LastUsed = false
                },
                new CommonUserSetting
                {
                    App = this.ChargingInterestAppName,
                    SettingKey = ChargingInterestSettings.PaymentDate.GetDescription(),
                    Value = data.SuggestedPaymentDate.Value.ToString(),
                    SettingName = this.ChargingInterestSettingName,
                    Irremovable = false,
                    LastUsed = false
                }
            };
            this.commonUserSettingsRepository.SaveSettings(settingsToSave.ToList());
            // The change event is raised only after SaveSettings returns; if saving throws, no
            // event fires.
            this.chargingInterestChangeService.FireChargingInterestChangeEvent();
        }

        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            // Builds the full operation list again and picks the named operation from it.
            return this.GetOperations(dataXPath).GetOperationByName(operationName);
        }

        public IList<DataOperation> GetOperations(string dataXPath)
        {
            List<DataOperation> dataOperationList = new List<DataOperation>();
            // Only the two list edits get toolbar buttons under Form/Toolbar, ordered Add then
            // Remove and shown in both display modes; the other operations carry no UI.
            string[] displayMode = new string[2] { "BuildIn", "WithUI" };
            string toolbarDataXPath = XPathExtensions.Join("Form", "Toolbar");
            dataOperationList.Add(new DataOperation(dataXPath, "Read", null));
            dataOperationList.Add((DataOperation)new UIDataOperationExt(dataXPath, "AddItemToList", "Dodaj", "AddIcon", toolbarDataXPath, displayMode) { DisplayOrder = 1 });
            dataOperationList.Add((DataOperation)new UIDataOperationExt(dataXPath, "RemoveItemsFromList", "Usuń", "TrashIcon2", toolbarDataXPath, displayMode) { DisplayOrder = 2 });
            dataOperationList.Add(new DataOperation(dataXPath, "Update", null));
            dataOperationList.Add(new DataOperation(dataXPath, "Undo", null));
            dataOperationList.Add(new DataOperation(dataXPath, "Validation", null));
            dataOperationList.Add(new DataOperation(dataXPath, "ValueChanged", null));
            return (IList<DataOperation>)dataOperationList;
        }

        /// <summary>
        /// The two data paths this service handles, the ChargingInterest root and its rates list; a
        /// new array is built on every access.
        /// </summary>
        public static IList<string> DataXPaths => (IList<string>)new string[2]
        {
            XPathExtensions.JoinWithRoot("/ChargingInterest"),
            XPathExtensions.JoinWithRoot("/ChargingInterest/StatutoryInterestRatesData")
        };

    }
}
