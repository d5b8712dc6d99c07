/*
 * Backs the PKWiU part of the KSeF item additional-fields settings. SetPKWiUData loads the stored
 * setting and fills two lists of candidate additional fields, one for document positions and one
 * for products, each headed by a blank entry. It then restores the saved choice into the list that
 * matches the stored selector. Binding goes through SettingSelector_PKWiU, which reads and writes
 * the selector short on the setting entity and raises change notices for both enabled flags.
 * CanSavePKWiUChanges demands a chosen field only in the mode that needs one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Application.ViewModels;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.BusinessLayer.Repositories.RepositoryInterfaces;
using PrilaDex.Handel.BusinessLayer.Services;
using PrilaDex.Handel.Interfaces.DTO.AdditionalFields;

namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
    public partial class KsefAdditionalSettingsAdditionalFieldsOfItemsViewModel : KsefAdditionalSettingsMultiRowBaseViewModel
    {
        #region PKWiU

        /// <summary>
        /// Must run before the selector setter is used, because that setter writes into
        /// AdditionalSetting_PKWiU without a null check. Every path here reassigns both selected
        /// fields, so earlier selections are replaced.
        /// </summary>
        public void SetPKWiUData()
        {
            AdditionalSetting_PKWiU = _ksefAdditionalSettingsRepository.GetBySettingType(KsefAdditionalSettingsEnum.AdditionalFieldsOfItems_PKWiU);

            _selectedAdditionalField_PKWiU_DocumentPositionOwnField 
                = SelectedAdditionalFieldsMap.Where(x => x.Key == KsefAdditionalSettingsEnum.AdditionalFieldsOfItems_PKWiU).Select(x => x.Value).FirstOrDefault();
            // The document-position list uses the classification guid keyed by the pair (PKWiU,
            // 2). FirstOrDefault yields Guid.Empty when no pair matches.
            Guid documentPositionOwnFieldClassificationGuid = AdditionalFieldsClassificationGuids
                .Where(x => x.Key.Item1 == KsefAdditionalSettingsEnum.AdditionalFieldsOfItems_PKWiU && x.Key.Item2 == 2).Select(x => x.Value).FirstOrDefault();
            _additionalFields_PKWiU_DocumentPositionOwnField =
                AdditionalFieldsMap.Where(x => x.Key == KsefAdditionalSettingsEnum.AdditionalFieldsOfItems_PKWiU).FirstOrDefault().Value;
            // The list property setter only stores the list, so no change notice is raised for it
            // here.
            AdditionalFields_PKWiU_DocumentPositionOwnField = _additionalFieldsRepository.GetFields(documentPositionOwnFieldClassificationGuid, true);
            // The blank first entry gives the list a "no field" option. The Selected setters turn
            // any field whose DimensionId is 0 into null.
            _additionalFields_PKWiU_DocumentPositionOwnField.Insert(0, new TextField() { Label = "" });

            // The saved field is restored only when the stored selector is this mode. For example,
            // a selector of ProductOwnField leaves the document-position choice empty.
            if (AdditionalSetting_PKWiU.SettingSelector == (short)KsefAdditionalSettingsAdditionalFieldsOfItems_PKWiUEnum.DocumentPositionOwnField
                && AdditionalSetting_PKWiU?.SettingUserValue != null)
            {
                // Find returns null when no field carries the saved DimensionId, so a field that
                // is no longer listed ends up as no selection.
                SelectedAdditionalField_PKWiU_DocumentPositionOwnField = AdditionalFields_PKWiU_DocumentPositionOwnField.Find(x => x.DimensionId == AdditionalSetting_PKWiU?.SettingUserValue);
            }
            else
            {
                // Cleared through the backing field with an explicit notice, bypassing the setter.
                _selectedAdditionalField_PKWiU_DocumentPositionOwnField = null;
                OnPropertyChanged(nameof(SelectedAdditionalField_PKWiU_DocumentPositionOwnField));
            }

            // These are the same steps as above for the product list, keyed by the pair (PKWiU,
            // 3).
            _selectedAdditionalField_PKWiU_ProductOwnField
                = SelectedAdditionalFieldsMap.Where(x => x.Key == KsefAdditionalSettingsEnum.AdditionalFieldsOfItems_PKWiU).Select(x => x.Value).FirstOrDefault();
            Guid productOwnFieldClassificationGuid = AdditionalFieldsClassificationGuids
                .Where(x => x.Key.Item1 == KsefAdditionalSettingsEnum.AdditionalFieldsOfItems_PKWiU && x.Key.Item2 == 3).Select(x => x.Value).FirstOrDefault();
            _additionalFields_PKWiU_ProductOwnField =
                AdditionalFieldsMap.Where(x => x.Key == KsefAdditionalSettingsEnum.AdditionalFieldsOfItems_PKWiU).FirstOrDefault().Value;
            AdditionalFields_PKWiU_ProductOwnField = _additionalFieldsRepository.GetFields(productOwnFieldClassificationGuid, true);
            _additionalFields_PKWiU_ProductOwnField.Insert(0, new TextField() { Label = "" });

            if (AdditionalSetting_PKWiU.SettingSelector == (short)KsefAdditionalSettingsAdditionalFieldsOfItems_PKWiUEnum.ProductOwnField
                && AdditionalSetting_PKWiU?.SettingUserValue != null)
            {
                SelectedAdditionalField_PKWiU_ProductOwnField = AdditionalFields_PKWiU_ProductOwnField.Find(x => x.DimensionId == AdditionalSetting_PKWiU?.SettingUserValue);
            }
            else
            {
                _selectedAdditionalField_PKWiU_ProductOwnField = null;
                OnPropertyChanged(nameof(SelectedAdditionalField_PKWiU_ProductOwnField));
            }
        }

        /// <summary>
        /// Only the two own-field modes require a chosen field; NotUsed and any other selector
        /// value pass. For example, with DocumentPositionOwnField selected and the blank entry
        /// picked, the selection is null, so this returns false.
        /// </summary>
        protected bool CanSavePKWiUChanges()
        {

            if (SettingSelectorEnum_PKWiU == KsefAdditionalSettingsAdditionalFieldsOfItems_PKWiUEnum.NotUsed)
                return true;

            if (SettingSelectorEnum_PKWiU == KsefAdditionalSettingsAdditionalFieldsOfItems_PKWiUEnum.DocumentPositionOwnField)
                return SelectedAdditionalField_PKWiU_DocumentPositionOwnField != null;

            else if (SettingSelectorEnum_PKWiU == KsefAdditionalSettingsAdditionalFieldsOfItems_PKWiUEnum.ProductOwnField)
                return SelectedAdditionalField_PKWiU_ProductOwnField != null;

            return true;
        }

        public List<AdditionalField> AdditionalFields_PKWiU_DocumentPositionOwnField { get => _additionalFields_PKWiU_DocumentPositionOwnField; set => _additionalFields_PKWiU_DocumentPositionOwnField = value; }

        public List<AdditionalField> AdditionalFields_PKWiU_ProductOwnField { get => _additionalFields_PKWiU_ProductOwnField; set => _additionalFields_PKWiU_ProductOwnField = value; }

        public AdditionalField SelectedAdditionalField_PKWiU_DocumentPositionOwnField { get => _selectedAdditionalField_PKWiU_DocumentPositionOwnField;
            set
            {
                // A null input stays null. value?.DimensionId is then null, which is not equal to
                // 0, so the null value itself is stored.
                _selectedAdditionalField_PKWiU_DocumentPositionOwnField = value?.DimensionId != 0 ? value : null;
                OnPropertyChanged(nameof(SelectedAdditionalField_PKWiU_DocumentPositionOwnField));
            }
        }

        public AdditionalField SelectedAdditionalField_PKWiU_ProductOwnField { get => _selectedAdditionalField_PKWiU_ProductOwnField;
            set
            {
                _selectedAdditionalField_PKWiU_ProductOwnField = value?.DimensionId != 0 ? value : null;
                OnPropertyChanged(nameof(SelectedAdditionalField_PKWiU_ProductOwnField));
            }
        }

        /// <summary>
        /// Also notifies SettingSelector_PKWiU because that property reads from this entity. The
        /// enabled flags are not notified here.
        /// </summary>
        public KsefAdditionalSetting AdditionalSetting_PKWiU { get => _additionalSetting_PKWiU; set
            {
                _additionalSetting_PKWiU = value;
                OnPropertyChanged(nameof(AdditionalSetting_PKWiU));
                OnPropertyChanged(nameof(SettingSelector_PKWiU));
            }
        }

        public object SettingSelector_PKWiU
        {
            // With no setting loaded, the getter reports the enum value for 0 instead of throwing.
            get => (KsefAdditionalSettingsAdditionalFieldsOfItems_PKWiUEnum)(AdditionalSetting_PKWiU?.SettingSelector ?? 0);
            set 
            { 
                // The selector is written straight into the entity, so the change lives on
                // AdditionalSetting_PKWiU. The incoming object must unbox to the enum type.
                AdditionalSetting_PKWiU.SettingSelector = (short)(KsefAdditionalSettingsAdditionalFieldsOfItems_PKWiUEnum)value;
                OnPropertyChanged(nameof(SettingSelector_PKWiU));
                OnPropertyChanged(nameof(IsDocumentPositionPKWiUAdditionalFieldsEnabled));
                OnPropertyChanged(nameof(IsProductPKWiUAdditionalFieldsEnabled));
            }
        }

        /// <summary>
        /// This is a typed view for code. Its setter routes through the object property so that all
        /// three notices fire.
        /// </summary>
        public KsefAdditionalSettingsAdditionalFieldsOfItems_PKWiUEnum SettingSelectorEnum_PKWiU { get => (KsefAdditionalSettingsAdditionalFieldsOfItems_PKWiUEnum)SettingSelector_PKWiU; 
            set => SettingSelector_PKWiU = (object)value; }

        /// <summary>
        /// The document-position list is additionally gated by IsNotH50, unlike the product list. A
        /// null setting makes both flags false.
        /// </summary>
        public bool IsDocumentPositionPKWiUAdditionalFieldsEnabled => IsNotH50 && AdditionalSetting_PKWiU?.SettingSelector
            == (short)KsefAdditionalSettingsAdditionalFieldsOfItems_PKWiUEnum.DocumentPositionOwnField;

        public bool IsProductPKWiUAdditionalFieldsEnabled => AdditionalSetting_PKWiU?.SettingSelector
            == (short)KsefAdditionalSettingsAdditionalFieldsOfItems_PKWiUEnum.ProductOwnField;

        #endregion
    }
}
