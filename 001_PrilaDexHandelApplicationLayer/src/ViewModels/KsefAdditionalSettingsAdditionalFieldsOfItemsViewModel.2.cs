/*
 * Loads the stored GTIN setting and fills two lists of additional fields that a GTIN can be taken
 * from: one for document-position fields (selector value 2) and one for product fields (selector
 * value 3). SetGTINData fetches both lists by classification, puts a blank entry first and
 * restores the saved choice. The selector properties keep the setting's SettingSelector and the
 * enable flags in step, and CanSaveGTINChanges checks that an own-field mode has a chosen field.
 */
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.DTO.AdditionalFields;
using System.Collections.Generic;
using System.Linq;
using Unity;

namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
    public partial class KsefAdditionalSettingsAdditionalFieldsOfItemsViewModel : KsefAdditionalSettingsMultiRowBaseViewModel
    {
        /// <summary>
        /// Both halves work the same way. The classification key is the (setting type, selector
        /// value) pair, and each list is replaced by a fresh GetFields result. The saved field is
        /// restored only while the setting's selector matches that half.
        /// </summary>
        public void SetGTINData()
        {
            AdditionalSetting_GTIN = _ksefAdditionalSettingsRepository.GetBySettingType(KsefAdditionalSettingsEnum.Usługa_GTIN_AdditionalFields);
            _selectedAdditionalField_GTIN_DocumentPositionOwnField = SelectedAdditionalFieldsMap
                .Where(x => x.Key == KsefAdditionalSettingsEnum.Usługa_GTIN_AdditionalFields)
                .Select(x => x.Value)
                .FirstOrDefault();
            var classificationId = AdditionalFieldsClassificationGuids
                .Where(x => x.Key.Item1 == KsefAdditionalSettingsEnum.Usługa_GTIN_AdditionalFields && x.Key.Item2 == 2)
                .Select(x => x.Value)
                .FirstOrDefault();
            // The list taken from AdditionalFieldsMap here is replaced by the GetFields result on
            // the next line.
            _additionalFields_GTIN_DocumentPositionOwnField = AdditionalFieldsMap
                .Where(x => x.Key == KsefAdditionalSettingsEnum.Usługa_GTIN_AdditionalFields)
                .FirstOrDefault()
                .Value;
            AdditionalFields_GTIN_DocumentPositionOwnField = _additionalFieldsRepository.GetFields(classificationId, true);
            // The blank entry goes at index 0 so the list offers an empty choice at the top. The
            // selection setters store any entry with DimensionId 0 as null.
            _additionalFields_GTIN_DocumentPositionOwnField.Insert(0, new TextField { Label = "" });

            // For example, with SettingSelector 2 and SettingUserValue 15, the field whose
            // DimensionId is 15 gets selected. If no field matches, Find returns null and the
            // selection is empty.
            if (AdditionalSetting_GTIN.SettingSelector == 2 && AdditionalSetting_GTIN?.SettingUserValue != null)
            {
                SelectedAdditionalField_GTIN_DocumentPositionOwnField = AdditionalFields_GTIN_DocumentPositionOwnField.Find(x => x.DimensionId == AdditionalSetting_GTIN?.SettingUserValue);
            }
            else
            {
                // Writing the backing field skips the setter, so the change is announced here by
                // hand.
                _selectedAdditionalField_GTIN_DocumentPositionOwnField = null;
                OnPropertyChanged(nameof(SelectedAdditionalField_GTIN_DocumentPositionOwnField));
            }

            _selectedAdditionalField_GTIN_ProductOwnField = SelectedAdditionalFieldsMap
                .Where(x => x.Key == KsefAdditionalSettingsEnum.Usługa_GTIN_AdditionalFields)
                .Select(x => x.Value)
                .FirstOrDefault();
            classificationId = AdditionalFieldsClassificationGuids
                .Where(x => x.Key.Item1 == KsefAdditionalSettingsEnum.Usługa_GTIN_AdditionalFields && x.Key.Item2 == 3)
                .Select(x => x.Value)
                .FirstOrDefault();
            _additionalFields_GTIN_ProductOwnField = AdditionalFieldsMap
                .Where(x => x.Key == KsefAdditionalSettingsEnum.Usługa_GTIN_AdditionalFields)
                .FirstOrDefault()
                .Value;
            AdditionalFields_GTIN_ProductOwnField = _additionalFieldsRepository.GetFields(classificationId, true);
            _additionalFields_GTIN_ProductOwnField.Insert(0, new TextField { Label = "" });

            if (AdditionalSetting_GTIN.SettingSelector == 3 && AdditionalSetting_GTIN?.SettingUserValue != null)
            {
                SelectedAdditionalField_GTIN_ProductOwnField = AdditionalFields_GTIN_ProductOwnField.Find(x => x.DimensionId == AdditionalSetting_GTIN?.SettingUserValue);
            }
            else
            {
                _selectedAdditionalField_GTIN_ProductOwnField = null;
                OnPropertyChanged(nameof(SelectedAdditionalField_GTIN_ProductOwnField));
            }
        }

        /// <summary>
        /// Sage mode always allows saving. An own-field mode allows saving only once a field is
        /// chosen in its list. Any other selector value passes through the final expression and
        /// returns true.
        /// </summary>
        protected bool CanSaveGTINChanges()
        {
            if (SettingSelectorEnum_GTIN == KsefAdditionalSettingsAdditionalFieldsOfItems_GtinEnum.Sage)
                return true;
            if (SettingSelectorEnum_GTIN == KsefAdditionalSettingsAdditionalFieldsOfItems_GtinEnum.DocumentPositionOwnField)
                return SelectedAdditionalField_GTIN_DocumentPositionOwnField != null;

            return SettingSelectorEnum_GTIN != KsefAdditionalSettingsAdditionalFieldsOfItems_GtinEnum.ProductOwnField || SelectedAdditionalField_GTIN_ProductOwnField != null;
        }


        // properties
        public List<AdditionalField> AdditionalFields_GTIN_DocumentPositionOwnField
        {
            get => _additionalFields_GTIN_DocumentPositionOwnField;
            set => _additionalFields_GTIN_DocumentPositionOwnField = value;
        }

        public List<AdditionalField> AdditionalFields_GTIN_ProductOwnField
        {
            get => _additionalFields_GTIN_ProductOwnField;
            set => _additionalFields_GTIN_ProductOwnField = value;
        }

        public AdditionalField SelectedAdditionalField_GTIN_DocumentPositionOwnField
        {
            get => _selectedAdditionalField_GTIN_DocumentPositionOwnField;
            set
            {
                // A null value, or an entry with DimensionId 0, is stored as null.
                // CanSaveGTINChanges therefore treats picking the blank entry as no choice.
                _selectedAdditionalField_GTIN_DocumentPositionOwnField = value?.DimensionId != 0 ? value : null;
                OnPropertyChanged(nameof(SelectedAdditionalField_GTIN_DocumentPositionOwnField));
            }
        }

        public AdditionalField SelectedAdditionalField_GTIN_ProductOwnField
        {
            get => _selectedAdditionalField_GTIN_ProductOwnField;
            set
            {
                _selectedAdditionalField_GTIN_ProductOwnField = value?.DimensionId != 0 ? value : null;
                OnPropertyChanged(nameof(SelectedAdditionalField_GTIN_ProductOwnField));
            }
        }

        public KsefAdditionalSetting AdditionalSetting_GTIN
        {
            get => _additionalSetting_GTIN;
            set
            {
                _additionalSetting_GTIN = value;
                OnPropertyChanged(nameof(AdditionalSetting_GTIN));
                // SettingSelector_GTIN is read from this setting, so the view is told that it
                // changed as well.
                OnPropertyChanged(nameof(SettingSelector_GTIN));
            }
        }

        public object SettingSelector_GTIN
        {
            // When no setting is loaded, the selector reads as the enum value for 0.
            get => (KsefAdditionalSettingsAdditionalFieldsOfItems_GtinEnum)(AdditionalSetting_GTIN?.SettingSelector ?? 0);
            set
            {
                // Writes straight into the loaded setting, so AdditionalSetting_GTIN must not be
                // null here. The two enable flags depend on the selector, so their bindings are
                // refreshed too.
                AdditionalSetting_GTIN.SettingSelector = (short)(KsefAdditionalSettingsAdditionalFieldsOfItems_GtinEnum)value;
                OnPropertyChanged(nameof(SettingSelector_GTIN));
                OnPropertyChanged(nameof(IsDocumentPositionGtinAdditionalFieldsEnabled));
                OnPropertyChanged(nameof(IsProductGtinAdditionalFieldsEnabled));
            }
        }

        public KsefAdditionalSettingsAdditionalFieldsOfItems_GtinEnum SettingSelectorEnum_GTIN
        {
            get => (KsefAdditionalSettingsAdditionalFieldsOfItems_GtinEnum)SettingSelector_GTIN;
            // Setting the value goes through SettingSelector_GTIN, so the same change
            // notifications are raised.
            set => SettingSelector_GTIN = value;
        }

        public bool IsDocumentPositionGtinAdditionalFieldsEnabled => IsNotH50 && (AdditionalSetting_GTIN?.SettingSelector == 2);

        public bool IsProductGtinAdditionalFieldsEnabled => AdditionalSetting_GTIN?.SettingSelector == 3;
    }
}
