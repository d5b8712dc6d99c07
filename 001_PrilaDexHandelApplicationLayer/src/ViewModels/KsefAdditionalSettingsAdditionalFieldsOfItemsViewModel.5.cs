/*
 * Loads and edits the CN setting for item additional fields. SetCNData reads the stored setting
 * from the settings repository. It fills two pick lists of additional fields from the fields
 * repository, one for the document-position source and one for the product source. It then
 * restores the stored selection into whichever list the setting's selector points to. The selector
 * lives in the setting object as a short and is exposed through an object-typed and an enum-typed
 * property, whose setters raise change notifications for the dependent enabled flags, and
 * CanSaveCNChanges checks that the chosen source has a field selected.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.DTO.AdditionalFields;
using TextField = PrilaDex.Handel.Interfaces.DTO.AdditionalFields.TextField;

namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
    public partial class
        KsefAdditionalSettingsAdditionalFieldsOfItemsViewModel : KsefAdditionalSettingsMultiRowBaseViewModel
    {
        /// <summary>
        /// Must run before the selector or list properties are read, because they dereference
        /// AdditionalSetting_CN or the lists it fills. Both halves repeat the same steps, each
        /// keyed by its own selector value.
        /// </summary>
        public void SetCNData()
        {
            AdditionalSetting_CN = _ksefAdditionalSettingsRepository.GetBySettingType(
                KsefAdditionalSettingsEnum.AdditionalFieldsOfItems_CN);
            _selectedAdditionalField_CN_DocumentPositionOwnField = SelectedAdditionalFieldsMap
                .Where(x => x.Key == KsefAdditionalSettingsEnum.AdditionalFieldsOfItems_CN)
                .Select(x => x.Value).FirstOrDefault();
            // Looks up the classification GUID registered for the pair (CN setting,
            // DocumentPositionOwnField); if no pair matches, FirstOrDefault yields the value's
            // default.
            var cnDocumentPositionOwnFieldGuid = AdditionalFieldsClassificationGuids
                .Where(x => x.Key.Item1 == KsefAdditionalSettingsEnum.AdditionalFieldsOfItems_CN &&
                            x.Key.Item2 == (short)KsefAdditionalSettingsAdditionalFieldsOfItems_CNEnum.DocumentPositionOwnField)
                .Select(x => x.Value).FirstOrDefault();
            _additionalFields_CN_DocumentPositionOwnField =
                AdditionalFieldsMap.Where(x => x.Key == KsefAdditionalSettingsEnum.AdditionalFieldsOfItems_CN)
                    .FirstOrDefault().Value;

            // The list returned by the repository replaces whatever was taken from
            // AdditionalFieldsMap just above, so the insert below lands in this list.
            AdditionalFields_CN_DocumentPositionOwnField =
                _additionalFieldsRepository.GetFields(cnDocumentPositionOwnFieldGuid, true);

            // Puts a blank-labelled entry at index 0, ahead of the repository's fields, as the
            // first choice in the list.
            _additionalFields_CN_DocumentPositionOwnField.Insert(0, new TextField { Label = "" });
            // The stored user value is matched against DimensionId. It is restored only when the
            // selector points at this list; in every other case this list's selection is cleared.
            if (AdditionalSetting_CN.SettingSelector ==
                (short)KsefAdditionalSettingsAdditionalFieldsOfItems_CNEnum.DocumentPositionOwnField &&
                AdditionalSetting_CN?.SettingUserValue != null)
            {
                // Assigns through the property setter, so no match, or a match whose DimensionId
                // is 0, leaves the selection null.
                SelectedAdditionalField_CN_DocumentPositionOwnField =
                    AdditionalFields_CN_DocumentPositionOwnField.Find(x =>
                        x.DimensionId == AdditionalSetting_CN?.SettingUserValue);
            }
            else
            {
                // Writes the backing field directly and raises the notification by hand, bypassing
                // the setter's DimensionId check.
                _selectedAdditionalField_CN_DocumentPositionOwnField = null;
                OnPropertyChanged(
                    nameof(SelectedAdditionalField_CN_DocumentPositionOwnField));
            }

            _selectedAdditionalField_CN_ProductOwnField = SelectedAdditionalFieldsMap
                .Where(x => x.Key == KsefAdditionalSettingsEnum.AdditionalFieldsOfItems_CN)
                .Select(x => x.Value).FirstOrDefault();
            // Same lookup as for the document-position list, keyed by ProductOwnField.
            var cnFirstNameFieldGuid = AdditionalFieldsClassificationGuids
                .Where(x => x.Key.Item1 == KsefAdditionalSettingsEnum.AdditionalFieldsOfItems_CN &&
                            x.Key.Item2 == (short)KsefAdditionalSettingsAdditionalFieldsOfItems_CNEnum.ProductOwnField)
                .Select(x => x.Value).FirstOrDefault();
            _additionalFields_CN_ProductOwnField =
                AdditionalFieldsMap.Where(x => x.Key == KsefAdditionalSettingsEnum.AdditionalFieldsOfItems_CN)
                    .FirstOrDefault().Value;

            AdditionalFields_CN_ProductOwnField =
                _additionalFieldsRepository.GetFields(cnFirstNameFieldGuid, true);

            _additionalFields_CN_ProductOwnField.Insert(0, new TextField { Label = "" });
            // Same restore rule as for the document-position list, keyed by ProductOwnField.
            if (AdditionalSetting_CN.SettingSelector ==
                (short)KsefAdditionalSettingsAdditionalFieldsOfItems_CNEnum.ProductOwnField &&
                AdditionalSetting_CN?.SettingUserValue != null)
            {
                SelectedAdditionalField_CN_ProductOwnField =
                    AdditionalFields_CN_ProductOwnField.Find(x =>
                        x.DimensionId == AdditionalSetting_CN?.SettingUserValue);
            }
            else
            {
                _selectedAdditionalField_CN_ProductOwnField = null;
                OnPropertyChanged(
                    nameof(SelectedAdditionalField_CN_ProductOwnField));
            }
        }

        /// <summary>
        /// Returns true for the Null selector and for any selector other than the two own-field
        /// options. For those two it requires the matching list to have a selection. Example:
        /// selector ProductOwnField with SelectedAdditionalField_CN_ProductOwnField null gives
        /// false.
        /// </summary>
        protected bool CanSaveCNChanges()
        {
            if (SettingSelectorEnum_CN == KsefAdditionalSettingsAdditionalFieldsOfItems_CNEnum.Null)
            {
                return true;
            }

            if (SettingSelectorEnum_CN ==
                KsefAdditionalSettingsAdditionalFieldsOfItems_CNEnum
                    .DocumentPositionOwnField)
            {
                return SelectedAdditionalField_CN_DocumentPositionOwnField != null;
            }

            return SettingSelectorEnum_CN != KsefAdditionalSettingsAdditionalFieldsOfItems_CNEnum
                       .ProductOwnField ||
                   SelectedAdditionalField_CN_ProductOwnField != null;
        }

        public List<AdditionalField> AdditionalFields_CN_DocumentPositionOwnField
        {
            get => _additionalFields_CN_DocumentPositionOwnField;
            set => _additionalFields_CN_DocumentPositionOwnField = value;
        }

        public List<AdditionalField> AdditionalFields_CN_ProductOwnField
        {
            get => _additionalFields_CN_ProductOwnField;
            set => _additionalFields_CN_ProductOwnField = value;
        }

        public AdditionalField SelectedAdditionalField_CN_DocumentPositionOwnField
        {
            get => _selectedAdditionalField_CN_DocumentPositionOwnField;
            set
            {
                // A value whose DimensionId is 0 is stored as null, so picking it counts as no
                // selection in CanSaveCNChanges. A null value stays null, because the lifted
                // comparison null != 0 is true.
                _selectedAdditionalField_CN_DocumentPositionOwnField = value?.DimensionId != 0 ? value : null;
                OnPropertyChanged(nameof(SelectedAdditionalField_CN_DocumentPositionOwnField));
            }
        }

        public AdditionalField SelectedAdditionalField_CN_ProductOwnField
        {
            get => _selectedAdditionalField_CN_ProductOwnField;
            set
            {
                _selectedAdditionalField_CN_ProductOwnField = value?.DimensionId != 0 ? value : null;
                OnPropertyChanged(nameof(SelectedAdditionalField_CN_ProductOwnField));
            }
        }

        public KsefAdditionalSetting AdditionalSetting_CN
        {
            get => _additionalSetting_CN;
            set
            {
                _additionalSetting_CN = value;
                OnPropertyChanged(nameof(AdditionalSetting_CN));
                // SettingSelector_CN is derived from the setting, so it is re-announced whenever
                // the setting object is replaced.
                OnPropertyChanged(nameof(SettingSelector_CN));
            }
        }

        public object SettingSelector_CN
        {
            // Reads the short SettingSelector as the enum; a missing setting reads as enum value
            // 0.
            get => (KsefAdditionalSettingsAdditionalFieldsOfItems_CNEnum)(AdditionalSetting_CN?.SettingSelector ?? 0);
            set
            {
                // Requires AdditionalSetting_CN to be non-null and value to unbox as the enum.
                // Both enabled flags are re-announced because each reads this selector.
                AdditionalSetting_CN.SettingSelector = (short)(KsefAdditionalSettingsAdditionalFieldsOfItems_CNEnum)value;
                OnPropertyChanged(nameof(SettingSelector_CN));
                OnPropertyChanged(nameof(IsDocumentPositionCNAdditionalFieldsEnabled));
                OnPropertyChanged(nameof(IsProductCNAdditionalFieldsEnabled));
            }
        }

        public KsefAdditionalSettingsAdditionalFieldsOfItems_CNEnum SettingSelectorEnum_CN
        {
            // Typed view over SettingSelector_CN; the setter goes through it so the same
            // notifications fire.
            get => (KsefAdditionalSettingsAdditionalFieldsOfItems_CNEnum)SettingSelector_CN;
            set
            {
                SettingSelector_CN = value;
            }
        }

        public bool IsDocumentPositionCNAdditionalFieldsEnabled
        {
            // Also requires IsNotH50, which the product flag below does not check.
            get => IsNotH50 && AdditionalSetting_CN?.SettingSelector ==
                (short)KsefAdditionalSettingsAdditionalFieldsOfItems_CNEnum.DocumentPositionOwnField;
        }

        public bool IsProductCNAdditionalFieldsEnabled
        {
            get => AdditionalSetting_CN?.SettingSelector ==
                (short)KsefAdditionalSettingsAdditionalFieldsOfItems_CNEnum.ProductOwnField;
        }
    }
}
