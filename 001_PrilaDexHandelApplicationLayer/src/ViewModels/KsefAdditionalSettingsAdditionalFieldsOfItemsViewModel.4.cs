/*
 * Loads the stored KSeF additional setting for item additional fields and exposes it as a selector
 * plus two lists of additional fields, one per classification. The two classifications are keyed 2
 * and 3 in AdditionalFieldsClassificationGuids. SetIndexData fills both lists from the repository,
 * each with a blank first entry, and restores the saved field only in the list that matches the
 * stored selector. Setters raise property-change notifications so dependent values refresh.
 * CanSaveIndexChanges then checks that the chosen mode has a field selected.
 */
namespace PrilaDex.Handel.ApplicationLayer.ViewModels;

using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.DTO.AdditionalFields;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// VM do karty dodatkowych ustawień KSeF
/// </summary>
public partial class KsefAdditionalSettingsAdditionalFieldsOfItemsViewModel
    : KsefAdditionalSettingsMultiRowBaseViewModel
{
    /// <summary>
    /// Reads the setting through the AdditionalSetting_Index setter, which also notifies
    /// SettingSelector_Index, then rebuilds each list and its selection in the same order for both
    /// field kinds.
    /// </summary>
    public void SetIndexData()
    {
        AdditionalSetting_Index = _ksefAdditionalSettingsRepository.GetBySettingType(KsefAdditionalSettingsEnum.AdditionalFieldsOfItems);

        _selectedAdditionalField_Index_DocumentPositionOwnField = SelectedAdditionalFieldsMap.Where(x => x.Key == KsefAdditionalSettingsEnum.AdditionalFieldsOfItems).Select(x => x.Value).FirstOrDefault();

        // Picks the classification GUID whose key pairs AdditionalFieldsOfItems with 2; the
        // product list below uses 3 instead.
        var dimensionGuid = AdditionalFieldsClassificationGuids.Where(x => x.Key.Item1 == KsefAdditionalSettingsEnum.AdditionalFieldsOfItems && x.Key.Item2 == 2).Select(x => x.Value).FirstOrDefault();
        _additionalFields_Index_DocumentPositionOwnField = AdditionalFieldsMap.Where(x => x.Key == KsefAdditionalSettingsEnum.AdditionalFieldsOfItems).Select(x => x.Value).FirstOrDefault();
        AdditionalFields_Index_DocumentPositionOwnField = this._additionalFieldsRepository.GetFields(dimensionGuid);
        // Inserts into the list just returned by the repository, so index 0 is an empty-label
        // entry ahead of the real fields.
        _additionalFields_Index_DocumentPositionOwnField.Insert(0, new TextField() { Label = "" });

        // A saved field is restored only when the stored selector is this mode and a user value
        // exists; otherwise the selection is cleared and the change is announced directly,
        // bypassing the setter.
        if (AdditionalSetting_Index.SettingSelector == (int)KsefAdditionalSettingsAdditionalFieldsOfItems_IndexEnum.DocumentPositionOwnField &&
            AdditionalSetting_Index?.SettingUserValue != null)
        {
            // List.Find returns null when no field has the stored DimensionId, and the setter then
            // keeps null.
            SelectedAdditionalField_Index_DocumentPositionOwnField = AdditionalFields_Index_DocumentPositionOwnField.Find(x => x.DimensionId == AdditionalSetting_Index?.SettingUserValue);
        }
        else
        {
            _selectedAdditionalField_Index_DocumentPositionOwnField = null;
            OnPropertyChanged(nameof(SelectedAdditionalField_Index_DocumentPositionOwnField));
        }


        _selectedAdditionalField_Index_ProductOwnField = SelectedAdditionalFieldsMap.Where(x => x.Key == KsefAdditionalSettingsEnum.AdditionalFieldsOfItems).Select(x => x.Value).FirstOrDefault();

        var dimensionGuid2 = AdditionalFieldsClassificationGuids.Where(x => x.Key.Item1 == KsefAdditionalSettingsEnum.AdditionalFieldsOfItems && x.Key.Item2 == 3).Select(x => x.Value).FirstOrDefault();
        this._additionalFields_Index_ProductOwnField = AdditionalFieldsMap.Where(x => x.Key == KsefAdditionalSettingsEnum.AdditionalFieldsOfItems).Select(x => x.Value).FirstOrDefault();
        AdditionalFields_Index_ProductOwnField = this._additionalFieldsRepository.GetFields(dimensionGuid2);
        _additionalFields_Index_ProductOwnField.Insert(0, new TextField() { Label = "" });

        if (AdditionalSetting_Index.SettingSelector == (int)KsefAdditionalSettingsAdditionalFieldsOfItems_IndexEnum.ProductOwnField &&
            AdditionalSetting_Index?.SettingUserValue != null)
        {
            SelectedAdditionalField_Index_ProductOwnField = AdditionalFields_Index_ProductOwnField.Find(x => x.DimensionId == AdditionalSetting_Index?.SettingUserValue);
        }
        else
        {
            _selectedAdditionalField_Index_ProductOwnField = null;
            OnPropertyChanged(nameof(SelectedAdditionalField_Index_ProductOwnField));
        }
    }

    /// <summary>
    /// Example: selector ProductOwnField with no product field chosen returns false, even if a
    /// document-position field is selected, because only the field for the active mode is checked.
    /// </summary>
    protected bool CanSaveIndexChanges()
    {
        //validate
        switch (SettingSelectorEnum_Index)
        {
            case KsefAdditionalSettingsAdditionalFieldsOfItems_IndexEnum.NotSent:
                //Ignore all values - nothing to validate
                return true;
            case KsefAdditionalSettingsAdditionalFieldsOfItems_IndexEnum.DocumentPositionOwnField:
                return SelectedAdditionalField_Index_DocumentPositionOwnField != null;
            case KsefAdditionalSettingsAdditionalFieldsOfItems_IndexEnum.ProductOwnField:
                return SelectedAdditionalField_Index_ProductOwnField != null;
            // Selector values outside the three named modes pass validation.
            default:
                return true;
        }
    }


    //INDEX
    public List<AdditionalField> AdditionalFields_Index_DocumentPositionOwnField { get => _additionalFields_Index_DocumentPositionOwnField; set { _additionalFields_Index_DocumentPositionOwnField = value; } }
    public List<AdditionalField> AdditionalFields_Index_ProductOwnField { get => _additionalFields_Index_ProductOwnField; set { _additionalFields_Index_ProductOwnField = value; } }

    public AdditionalField SelectedAdditionalField_Index_DocumentPositionOwnField
    {
        get
        {
            return _selectedAdditionalField_Index_DocumentPositionOwnField;
        }
        set
        {

            // A field whose DimensionId is 0 is stored as null, so choosing it clears the
            // selection and makes CanSaveIndexChanges fail for this mode.
            _selectedAdditionalField_Index_DocumentPositionOwnField = value?.DimensionId == 0 ? null : value;
            OnPropertyChanged(nameof(SelectedAdditionalField_Index_DocumentPositionOwnField));
        }
    }
    public AdditionalField SelectedAdditionalField_Index_ProductOwnField
    {
        get
        {
            return _selectedAdditionalField_Index_ProductOwnField;
        }
        set
        {

            _selectedAdditionalField_Index_ProductOwnField = value?.DimensionId == 0 ? null : value;
            OnPropertyChanged(nameof(SelectedAdditionalField_Index_ProductOwnField));
        }
    }

    public KsefAdditionalSetting AdditionalSetting_Index
    {
        get
        {
            return _additionalSetting_Index;
        }
        set
        {
            _additionalSetting_Index = value;
            OnPropertyChanged(nameof(AdditionalSetting_Index));
            // SettingSelector_Index is derived from this setting, so replacing the setting must
            // refresh it too.
            OnPropertyChanged(nameof(SettingSelector_Index));
        }
    }
    public object SettingSelector_Index
    {
        // Falls back to NotSent while no setting is loaded.
        get => AdditionalSetting_Index?.SettingSelector ?? (int)KsefAdditionalSettingsAdditionalFieldsOfItems_IndexEnum.NotSent;
        set
        {
            // Writes straight into the loaded setting, so the selector can be set only after
            // SetIndexData has assigned AdditionalSetting_Index.
            AdditionalSetting_Index.SettingSelector = (short)(int)value;
            OnPropertyChanged(nameof(SettingSelector_Index));
            // Both enabled flags depend on the selector, so each is re-announced whenever it
            // changes.
            OnPropertyChanged(nameof(IsDocumentPositionIndexAdditionalFieldsEnabled));
            OnPropertyChanged(nameof(IsProductIndexAdditionalFieldsEnabled));
        }
    }
    public KsefAdditionalSettingsAdditionalFieldsOfItems_IndexEnum SettingSelectorEnum_Index
    {
        // Converts the boxed selector into the enum used by CanSaveIndexChanges.
        get => (KsefAdditionalSettingsAdditionalFieldsOfItems_IndexEnum)SettingSelector_Index;
        set => SettingSelector_Index = value;
    }

    /// <summary>
    /// Requires IsNotH50 as well as the matching selector; the product flag below checks only the
    /// selector.
    /// </summary>
    public bool IsDocumentPositionIndexAdditionalFieldsEnabled => IsNotH50 && AdditionalSetting_Index?.SettingSelector == (int)KsefAdditionalSettingsAdditionalFieldsOfItems_IndexEnum.DocumentPositionOwnField;
    public bool IsProductIndexAdditionalFieldsEnabled => AdditionalSetting_Index?.SettingSelector == (int)KsefAdditionalSettingsAdditionalFieldsOfItems_IndexEnum.ProductOwnField;
}
