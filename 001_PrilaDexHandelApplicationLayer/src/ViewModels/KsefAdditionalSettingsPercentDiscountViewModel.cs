using System;
using PrilaDex.Common.Interfaces;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.BusinessLayer.Enums;

namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
/// <summary>
/// Single-row KSeF setting for percent discounts. A selector chooses whether percent discounts are
/// mapped, and a second flag chooses whether zero or negative discounts are also sent. The flag can
/// only be edited while mapping is enabled, and it is cleared whenever mapping is disabled, whether
/// the selector changes, the read-only mode changes or Cancel runs. Saving is always allowed.
/// </summary>
public class KsefAdditionalSettingsPercentDiscountViewModel : KsefAdditionalSettingsBaseViewModel
{
public KsefAdditionalSettingsPercentDiscountViewModel(
    IKsefAdditionalSettingsRepository ksefAdditionalSettingsRepository,
    IAdditionalFieldsRepository additionalFieldsRepository,
    IShowMessage showMessage
) : base(ksefAdditionalSettingsRepository, additionalFieldsRepository, showMessage)
{
}

protected override KsefAdditionalSettingsEnum SettingType => KsefAdditionalSettingsEnum.PercentDiscount;

protected override Guid AdditionalFieldsClasificationGuid => Guid.Empty;
protected override Guid AdditionalFieldsClasificationGuid2 => Guid.Empty;

public override string MainDescription => "Rabat procentowy";

public override string AdditionalDescription =>
    $"W strukturze KSeF nie przewidziano miejsca na wprowadzenie rabatu procentowego w pozycjach dokumentu. Możliwe jest jedynie użycie rabatu kwotowego od ceny jednostkowej. Poniższa opcja umożliwia przekazanie odbiorcy faktury procentowej wysokości rabatu udzielonego w poszczególnych pozycjach dokumentu sprzedaży. Jeśli poniższa opcja jest włączona, to informacje o rabatach procentowych w poszczególnych pozycjach dokumentu będą wysyłane do KSeF w elemencie ogólnego przeznaczenia, jakim jest 'DodatkowyOpis'.{Environment.NewLine}Jeśli rabat procentowy nie jest dodatni, wysyłka zależy od znacznika 'Wysyłaj również zerowy lub ujemny rabat'.";

public override object SettingSelector
{
    // With no AdditionalSetting loaded, the selector reads as MappingDisabled; otherwise the
    // stored short is cast to the percent discount enum.
    get => (KsefAdditionalSettingsPercentDiscountEnum)(AdditionalSetting?.SettingSelector ?? (short)KsefAdditionalSettingsPercentDiscountEnum.MappingDisabled);
    set
    {
        if (AdditionalSetting != null)
        {
            // The incoming object is expected to be a KsefAdditionalSettingsPercentDiscountEnum
            // and is stored as its short value; with no setting loaded, the assignment is ignored
            // and nothing is raised.
            AdditionalSetting.SettingSelector = (short)(KsefAdditionalSettingsPercentDiscountEnum)value;
            SetupNegativeAndZeroDiscountEnabled();

            OnPropertyChanged(nameof(SettingSelector));
            OnPropertyChanged(nameof(IsNegativeAndZeroDiscountEnabled));
        }
    }
}

private void SetupNegativeAndZeroDiscountEnabled()
{
    if (AdditionalSetting != null)
    {
        // Turning mapping off also forces the zero/negative flag to false, so it cannot stay on
        // while mapping is disabled.
        if (SettingSelectorEnum == KsefAdditionalSettingsPercentDiscountEnum.MappingDisabled)
        {
            AdditionalSetting.SettingBoolUserValue = false;
        }

        OnPropertyChanged(nameof(SendNegativeAndZeroDiscountEnabled));
        OnPropertyChanged(nameof(IsNegativeAndZeroDiscountEnabled));
    }
}

public KsefAdditionalSettingsPercentDiscountEnum SettingSelectorEnum
{
    // Reads through SettingSelector, so it also falls back to MappingDisabled when no setting is
    // loaded; the setter goes through the same path.
    get => (KsefAdditionalSettingsPercentDiscountEnum)SettingSelector;
    set
    {
        SettingSelector = value;
    }
}

/// <summary>
/// The zero/negative flag is editable only for MappingEnabled, not for any other selector value.
/// </summary>
public bool IsNegativeAndZeroDiscountEnabled => SettingSelectorEnum == KsefAdditionalSettingsPercentDiscountEnum.MappingEnabled;

public bool SendNegativeAndZeroDiscountEnabled
{
    // Unlike SettingSelector, this property has no null check and requires AdditionalSetting to be
    // loaded.
    get => AdditionalSetting.SettingBoolUserValue;
    set
    {
        AdditionalSetting.SettingBoolUserValue = value;
        OnPropertyChanged(nameof(SendNegativeAndZeroDiscountEnabled));
    }
}

protected override void ExecuteAfterReadOnlyChanged()
{
    base.ExecuteAfterReadOnlyChanged();

    // Reapplies the disabled-mapping rule after each mode change and refreshes both flag
    // properties.
    SetupNegativeAndZeroDiscountEnabled();
}

protected override bool CanSaveChanges()
{
    return true;
}

/// <summary>
/// After the base handling, the three properties read from AdditionalSetting are raised, so the
/// view shows the setting's current values.
/// </summary>
protected override void CancelChanges()
{
    base.CancelChanges();

    OnPropertyChanged(nameof(SettingSelector));
    OnPropertyChanged(nameof(SettingSelectorEnum));
    OnPropertyChanged(nameof(SendNegativeAndZeroDiscountEnabled));
}
}
}
