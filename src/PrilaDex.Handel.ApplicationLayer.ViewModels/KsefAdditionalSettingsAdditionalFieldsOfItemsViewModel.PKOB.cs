// The PKOB and excise tax rows of the KSeF items' additional-fields settings screen: the part's other partial
// files (.2-.5: GTIN, PKWiU, Index, CN) hold the other rows and the main file declares these rows' fields and calls
// these members; they are written after the PKWiU row.
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.DTO.AdditionalFields;

namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
    public partial class KsefAdditionalSettingsAdditionalFieldsOfItemsViewModel
    {
        #region PKOB

        /// <summary>
        /// Loads the saved PKOB source setting and rebuilds both pickers: selector 1 picks the
        /// document-line fields and selector 2 the product fields (the keys of the classification map).
        /// </summary>
        public void SetPKOBData()
        {
            // The saved setting is fetched first because every later step reads
            // AdditionalSetting_PKOB. Assigning it through the property raises change notices for
            // the setting and for SettingSelector_PKOB, whose getter reads it.
            AdditionalSetting_PKOB = _ksefAdditionalSettingsRepository.GetBySettingType(KsefAdditionalSettingsEnum.PkobOfItem);

            // Seeds the backing field straight from SelectedAdditionalFieldsMap for the PkobOfItem
            // key, with no change notice. The branches below either replace this value through the
            // setter or clear it, so it does not survive past this method.
            _selectedAdditionalField_PKOB_DocumentPositionOwnField
                = SelectedAdditionalFieldsMap.Where(x => x.Key == KsefAdditionalSettingsEnum.PkobOfItem).Select(x => x.Value).FirstOrDefault();
            // The classification map is keyed by the setting type paired with the selector's short
            // value. For the document-line picker the key is (PkobOfItem,
            // DocumentPositionOwnField). With no matching entry, FirstOrDefault yields Guid.Empty.
            Guid documentPositionOwnFieldClassificationGuid = AdditionalFieldsClassificationGuids
                .Where(x => x.Key.Item1 == KsefAdditionalSettingsEnum.PkobOfItem && x.Key.Item2 == (short)KsefAdditionalSettingsAdditionalFieldsOfItems_PKOBEnum.DocumentPositionOwnField).Select(x => x.Value).FirstOrDefault();
            // The property setter only stores the list and raises no change notice. The list
            // loaded here is the same object that the next line changes through the backing field.
            AdditionalFields_PKOB_DocumentPositionOwnField = _additionalFieldsRepository.GetFields(documentPositionOwnFieldClassificationGuid, true);
            // A blank entry goes in at index 0 so the picker can show no choice. If an entry's
            // DimensionId is 0, the selection setter stores null when it is picked.
            _additionalFields_PKOB_DocumentPositionOwnField.Insert(0, new TextField() { Label = "" });

            // Both tests use ?. so a missing setting makes the condition false and falls to the
            // else branch. The saved field is restored only when the selector names the document
            // line and a user value was saved.
            if (AdditionalSetting_PKOB?.SettingSelector == (short)KsefAdditionalSettingsAdditionalFieldsOfItems_PKOBEnum.DocumentPositionOwnField
                && AdditionalSetting_PKOB?.SettingUserValue != null)
            {
                // Find matches the saved SettingUserValue against DimensionId and returns null
                // when no loaded field has it. Setting through the property passes the result
                // through the DimensionId-0 rule and raises the change notice.
                SelectedAdditionalField_PKOB_DocumentPositionOwnField = AdditionalFields_PKOB_DocumentPositionOwnField.Find(x => x.DimensionId == AdditionalSetting_PKOB.SettingUserValue);
            }
            else
            {
                // This clears the value seeded from the map, then raises the notice by hand,
                // because writing the backing field does not notify the view.
                _selectedAdditionalField_PKOB_DocumentPositionOwnField = null;
                OnPropertyChanged(nameof(SelectedAdditionalField_PKOB_DocumentPositionOwnField));
            }

            // The product picker is rebuilt in the same order as the document-line one. It uses
            // the same map key, and only the classification key's second part changes, to
            // ProductOwnField.
            _selectedAdditionalField_PKOB_ProductOwnField
                = SelectedAdditionalFieldsMap.Where(x => x.Key == KsefAdditionalSettingsEnum.PkobOfItem).Select(x => x.Value).FirstOrDefault();
            Guid productOwnFieldClassificationGuid = AdditionalFieldsClassificationGuids
                .Where(x => x.Key.Item1 == KsefAdditionalSettingsEnum.PkobOfItem && x.Key.Item2 == (short)KsefAdditionalSettingsAdditionalFieldsOfItems_PKOBEnum.ProductOwnField).Select(x => x.Value).FirstOrDefault();
            // Replaces the product field list through a setter that raises no notice; the blank
            // first entry is added after the list is loaded.
            AdditionalFields_PKOB_ProductOwnField = _additionalFieldsRepository.GetFields(productOwnFieldClassificationGuid, true);
            _additionalFields_PKOB_ProductOwnField.Insert(0, new TextField() { Label = "" });

            if (AdditionalSetting_PKOB?.SettingSelector == (short)KsefAdditionalSettingsAdditionalFieldsOfItems_PKOBEnum.ProductOwnField
                && AdditionalSetting_PKOB?.SettingUserValue != null)
            {
                // For example, a saved selector of ProductOwnField with user value 7 selects the
                // loaded field whose DimensionId is 7, or nothing if that field is gone.
                SelectedAdditionalField_PKOB_ProductOwnField = AdditionalFields_PKOB_ProductOwnField.Find(x => x.DimensionId == AdditionalSetting_PKOB.SettingUserValue);
            }
            else
            {
                _selectedAdditionalField_PKOB_ProductOwnField = null;
                OnPropertyChanged(nameof(SelectedAdditionalField_PKOB_ProductOwnField));
            }
        }

        /// <summary>
        /// Saving is allowed when PKOB is not passed on; a document-line or product source needs its field chosen.
        /// </summary>
        protected bool CanSavePKOBChanges()
        {
            // The check follows the current selector, not the saved one. With ProductOwnField
            // chosen and no product field picked, saving is refused. With
            // DocumentPositionOwnField, only the document-line pick matters.
            if (SettingSelectorEnum_PKOB == KsefAdditionalSettingsAdditionalFieldsOfItems_PKOBEnum.DocumentPositionOwnField)
                return SelectedAdditionalField_PKOB_DocumentPositionOwnField != null;
            if (SettingSelectorEnum_PKOB == KsefAdditionalSettingsAdditionalFieldsOfItems_PKOBEnum.ProductOwnField)
                return SelectedAdditionalField_PKOB_ProductOwnField != null;
            // Any other selector value, including 0 when no setting was loaded, needs no field and
            // allows saving.
            return true;
        }

        public List<AdditionalField> AdditionalFields_PKOB_DocumentPositionOwnField { get => _additionalFields_PKOB_DocumentPositionOwnField; set => _additionalFields_PKOB_DocumentPositionOwnField = value; }

        public List<AdditionalField> AdditionalFields_PKOB_ProductOwnField { get => _additionalFields_PKOB_ProductOwnField; set => _additionalFields_PKOB_ProductOwnField = value; }

        public AdditionalField SelectedAdditionalField_PKOB_DocumentPositionOwnField
        {
            get => _selectedAdditionalField_PKOB_DocumentPositionOwnField;
            set
            {
                // The test covers three cases. A null value gives null != 0, so null is stored. A
                // field with DimensionId 0 is turned into null. Any other field is kept.
                _selectedAdditionalField_PKOB_DocumentPositionOwnField = value?.DimensionId != 0 ? value : null;
                OnPropertyChanged(nameof(SelectedAdditionalField_PKOB_DocumentPositionOwnField));
            }
        }

        public AdditionalField SelectedAdditionalField_PKOB_ProductOwnField
        {
            get => _selectedAdditionalField_PKOB_ProductOwnField;
            set
            {
                // The product pick follows the same rule, so CanSavePKOBChanges sees the blank
                // entry as nothing chosen.
                _selectedAdditionalField_PKOB_ProductOwnField = value?.DimensionId != 0 ? value : null;
                OnPropertyChanged(nameof(SelectedAdditionalField_PKOB_ProductOwnField));
            }
        }

        public KsefAdditionalSetting AdditionalSetting_PKOB
        {
            get => _additionalSetting_PKOB;
            set
            {
                // Changing the setting also notifies SettingSelector_PKOB, because that getter is
                // derived from the setting's stored selector.
                _additionalSetting_PKOB = value;
                OnPropertyChanged(nameof(AdditionalSetting_PKOB));
                OnPropertyChanged(nameof(SettingSelector_PKOB));
            }
        }

        public object SettingSelector_PKOB
        {
            // A missing setting reads as 0 cast to the enum, so the picker shows the zero value
            // rather than failing.
            get => (KsefAdditionalSettingsAdditionalFieldsOfItems_PKOBEnum)(AdditionalSetting_PKOB?.SettingSelector ?? 0);
            set
            {
                // This needs a loaded setting, since AdditionalSetting_PKOB is dereferenced
                // without a null test. The value must box this enum type for the unboxing cast to
                // succeed, and it is stored back as a short.
                AdditionalSetting_PKOB.SettingSelector = (short)(KsefAdditionalSettingsAdditionalFieldsOfItems_PKOBEnum)value;
                OnPropertyChanged(nameof(SettingSelector_PKOB));
                // Both enabled flags are computed from the selector, so the view is told to
                // recompute them after every change.
                OnPropertyChanged(nameof(IsDocumentPositionPKOBAdditionalFieldsEnabled));
                OnPropertyChanged(nameof(IsProductPKOBAdditionalFieldsEnabled));
            }
        }

        public KsefAdditionalSettingsAdditionalFieldsOfItems_PKOBEnum SettingSelectorEnum_PKOB
        {
            // This is a typed view of the object-typed selector. Its setter boxes the enum and
            // goes through SettingSelector_PKOB, so the stored short and the notices stay in step.
            get => (KsefAdditionalSettingsAdditionalFieldsOfItems_PKOBEnum)SettingSelector_PKOB;
            set => SettingSelector_PKOB = (object)value;
        }

        /// <summary>
        /// The document-line picker needs IsNotH50 as well as the DocumentPositionOwnField
        /// selector. The product picker below depends on the selector alone.
        /// </summary>
        public bool IsDocumentPositionPKOBAdditionalFieldsEnabled => IsNotH50 && AdditionalSetting_PKOB?.SettingSelector
            == (short)KsefAdditionalSettingsAdditionalFieldsOfItems_PKOBEnum.DocumentPositionOwnField;

        public bool IsProductPKOBAdditionalFieldsEnabled => AdditionalSetting_PKOB?.SettingSelector
            == (short)KsefAdditionalSettingsAdditionalFieldsOfItems_PKOBEnum.ProductOwnField;

        #endregion

        #region ExciseTaxAmount

        /// <summary>
        /// Loads the saved ExciseTaxAmount source setting and rebuilds both pickers: selector 1 picks the
        /// document-line fields and selector 2 the product fields (the keys of the classification map).
        /// </summary>
        public void SetExciseTaxAmountData()
        {
            // Mirrors SetPKOBData for the ExciseTaxAmount setting type. The setting has to be
            // loaded before the branches below read its selector and user value.
            AdditionalSetting_ExciseTaxAmount = _ksefAdditionalSettingsRepository.GetBySettingType(KsefAdditionalSettingsEnum.ExciseTaxAmount);

            _selectedAdditionalField_ExciseTaxAmount_DocumentPositionOwnField
                = SelectedAdditionalFieldsMap.Where(x => x.Key == KsefAdditionalSettingsEnum.ExciseTaxAmount).Select(x => x.Value).FirstOrDefault();
            // Uses the key (ExciseTaxAmount, DocumentPositionOwnField) and yields Guid.Empty when
            // the map has no entry.
            Guid documentPositionOwnFieldClassificationGuid = AdditionalFieldsClassificationGuids
                .Where(x => x.Key.Item1 == KsefAdditionalSettingsEnum.ExciseTaxAmount && x.Key.Item2 == (short)KsefAdditionalSettingsAdditionalFieldsOfItems_ExciseTaxAmountEnum.DocumentPositionOwnField).Select(x => x.Value).FirstOrDefault();
            AdditionalFields_ExciseTaxAmount_DocumentPositionOwnField = _additionalFieldsRepository.GetFields(documentPositionOwnFieldClassificationGuid, true);
            // Adds the blank first entry through the backing field, the same list the property
            // returns.
            _additionalFields_ExciseTaxAmount_DocumentPositionOwnField.Insert(0, new TextField() { Label = "" });

            if (AdditionalSetting_ExciseTaxAmount?.SettingSelector == (short)KsefAdditionalSettingsAdditionalFieldsOfItems_ExciseTaxAmountEnum.DocumentPositionOwnField
                && AdditionalSetting_ExciseTaxAmount?.SettingUserValue != null)
            {
                // Restores the saved document-line field by DimensionId. If it has been removed,
                // Find gives null and the pick stays empty.
                SelectedAdditionalField_ExciseTaxAmount_DocumentPositionOwnField = AdditionalFields_ExciseTaxAmount_DocumentPositionOwnField.Find(x => x.DimensionId == AdditionalSetting_ExciseTaxAmount.SettingUserValue);
            }
            else
            {
                // Drops the value seeded from the map and notifies by hand, because the backing
                // field raises no notice.
                _selectedAdditionalField_ExciseTaxAmount_DocumentPositionOwnField = null;
                OnPropertyChanged(nameof(SelectedAdditionalField_ExciseTaxAmount_DocumentPositionOwnField));
            }

            // The product picker is seeded from the same ExciseTaxAmount map key before the branch
            // below replaces or clears it.
            _selectedAdditionalField_ExciseTaxAmount_ProductOwnField
                = SelectedAdditionalFieldsMap.Where(x => x.Key == KsefAdditionalSettingsEnum.ExciseTaxAmount).Select(x => x.Value).FirstOrDefault();
            Guid productOwnFieldClassificationGuid = AdditionalFieldsClassificationGuids
                .Where(x => x.Key.Item1 == KsefAdditionalSettingsEnum.ExciseTaxAmount && x.Key.Item2 == (short)KsefAdditionalSettingsAdditionalFieldsOfItems_ExciseTaxAmountEnum.ProductOwnField).Select(x => x.Value).FirstOrDefault();
            AdditionalFields_ExciseTaxAmount_ProductOwnField = _additionalFieldsRepository.GetFields(productOwnFieldClassificationGuid, true);
            _additionalFields_ExciseTaxAmount_ProductOwnField.Insert(0, new TextField() { Label = "" });

            // The product field is restored only when the selector is ProductOwnField and a user
            // value was saved. A null setting falls to the else branch.
            if (AdditionalSetting_ExciseTaxAmount?.SettingSelector == (short)KsefAdditionalSettingsAdditionalFieldsOfItems_ExciseTaxAmountEnum.ProductOwnField
                && AdditionalSetting_ExciseTaxAmount?.SettingUserValue != null)
            {
                SelectedAdditionalField_ExciseTaxAmount_ProductOwnField = AdditionalFields_ExciseTaxAmount_ProductOwnField.Find(x => x.DimensionId == AdditionalSetting_ExciseTaxAmount.SettingUserValue);
            }
            else
            {
                // Clears the product pick and raises its notice without going through the setter.
                _selectedAdditionalField_ExciseTaxAmount_ProductOwnField = null;
                OnPropertyChanged(nameof(SelectedAdditionalField_ExciseTaxAmount_ProductOwnField));
            }
        }

        /// <summary>
        /// Saving is allowed when ExciseTaxAmount is not passed on; a document-line or product source needs its field chosen.
        /// </summary>
        protected bool CanSaveExciseTaxAmountChanges()
        {
            // For example, a selector of DocumentPositionOwnField with the blank entry picked
            // stores null, so saving is refused until a real field is chosen.
            if (SettingSelectorEnum_ExciseTaxAmount == KsefAdditionalSettingsAdditionalFieldsOfItems_ExciseTaxAmountEnum.DocumentPositionOwnField)
                return SelectedAdditionalField_ExciseTaxAmount_DocumentPositionOwnField != null;
            if (SettingSelectorEnum_ExciseTaxAmount == KsefAdditionalSettingsAdditionalFieldsOfItems_ExciseTaxAmountEnum.ProductOwnField)
                return SelectedAdditionalField_ExciseTaxAmount_ProductOwnField != null;
            return true;
        }

        public List<AdditionalField> AdditionalFields_ExciseTaxAmount_DocumentPositionOwnField { get => _additionalFields_ExciseTaxAmount_DocumentPositionOwnField; set => _additionalFields_ExciseTaxAmount_DocumentPositionOwnField = value; }

        public List<AdditionalField> AdditionalFields_ExciseTaxAmount_ProductOwnField { get => _additionalFields_ExciseTaxAmount_ProductOwnField; set => _additionalFields_ExciseTaxAmount_ProductOwnField = value; }

        public AdditionalField SelectedAdditionalField_ExciseTaxAmount_DocumentPositionOwnField
        {
            get => _selectedAdditionalField_ExciseTaxAmount_DocumentPositionOwnField;
            set
            {
                // Applies the same DimensionId-0 rule, so the blank entry never counts as a
                // choice.
                _selectedAdditionalField_ExciseTaxAmount_DocumentPositionOwnField = value?.DimensionId != 0 ? value : null;
                OnPropertyChanged(nameof(SelectedAdditionalField_ExciseTaxAmount_DocumentPositionOwnField));
            }
        }

        public AdditionalField SelectedAdditionalField_ExciseTaxAmount_ProductOwnField
        {
            get => _selectedAdditionalField_ExciseTaxAmount_ProductOwnField;
            set
            {
                _selectedAdditionalField_ExciseTaxAmount_ProductOwnField = value?.DimensionId != 0 ? value : null;
                OnPropertyChanged(nameof(SelectedAdditionalField_ExciseTaxAmount_ProductOwnField));
            }
        }

        public KsefAdditionalSetting AdditionalSetting_ExciseTaxAmount
        {
            get => _additionalSetting_ExciseTaxAmount;
            set
            {
                // Notifies SettingSelector_ExciseTaxAmount as well, because its getter reads this
                // setting.
                _additionalSetting_ExciseTaxAmount = value;
                OnPropertyChanged(nameof(AdditionalSetting_ExciseTaxAmount));
                OnPropertyChanged(nameof(SettingSelector_ExciseTaxAmount));
            }
        }

        public object SettingSelector_ExciseTaxAmount
        {
            get => (KsefAdditionalSettingsAdditionalFieldsOfItems_ExciseTaxAmountEnum)(AdditionalSetting_ExciseTaxAmount?.SettingSelector ?? 0);
            set
            {
                // Needs SetExciseTaxAmountData to have loaded a non-null setting. The value must
                // box the ExciseTaxAmount enum and is stored as a short.
                AdditionalSetting_ExciseTaxAmount.SettingSelector = (short)(KsefAdditionalSettingsAdditionalFieldsOfItems_ExciseTaxAmountEnum)value;
                OnPropertyChanged(nameof(SettingSelector_ExciseTaxAmount));
                OnPropertyChanged(nameof(IsDocumentPositionExciseTaxAmountAdditionalFieldsEnabled));
                OnPropertyChanged(nameof(IsProductExciseTaxAmountAdditionalFieldsEnabled));
            }
        }

        public KsefAdditionalSettingsAdditionalFieldsOfItems_ExciseTaxAmountEnum SettingSelectorEnum_ExciseTaxAmount
        {
            get => (KsefAdditionalSettingsAdditionalFieldsOfItems_ExciseTaxAmountEnum)SettingSelector_ExciseTaxAmount;
            set => SettingSelector_ExciseTaxAmount = (object)value;
        }

        /// <summary>
        /// Only the document-line picker is gated by IsNotH50.
        /// </summary>
        public bool IsDocumentPositionExciseTaxAmountAdditionalFieldsEnabled => IsNotH50 && AdditionalSetting_ExciseTaxAmount?.SettingSelector
            == (short)KsefAdditionalSettingsAdditionalFieldsOfItems_ExciseTaxAmountEnum.DocumentPositionOwnField;

        public bool IsProductExciseTaxAmountAdditionalFieldsEnabled => AdditionalSetting_ExciseTaxAmount?.SettingSelector
            == (short)KsefAdditionalSettingsAdditionalFieldsOfItems_ExciseTaxAmountEnum.ProductOwnField;

        #endregion
    }
}
