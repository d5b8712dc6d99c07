/*
 * Configures which value is sent as the client number to KSeF, storing the chosen option as a
 * short in AdditionalSetting.SettingSelector. The enum-typed and object-typed properties both read
 * and write that same short. IsAdditionalFieldsEnabled turns on the field picker only for the
 * ContractorAdditionalField option, and saving is refused while that option is chosen without a
 * field.
 */
using System;
using PrilaDex.Common.Interfaces;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Consts;
using PrilaDex.Handel.Interfaces.Repositories;

namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
    public class KsefAdditionalSettingsClientNumberViewModel
        : KsefAdditionalSettingsBaseViewModel
    {
        public KsefAdditionalSettingsClientNumberViewModel(
            IKsefAdditionalSettingsRepository ksefAdditionalSettingsRepository,
            IAdditionalFieldsRepository additionalFieldsRepository,
            IShowMessage showMessage)
            : base(ksefAdditionalSettingsRepository, additionalFieldsRepository, showMessage)
        {
        }

        protected override KsefAdditionalSettingsEnum SettingType => KsefAdditionalSettingsEnum.ClientNumber;

        protected override Guid AdditionalFieldsClasificationGuid => Clasifications.ContractorsAdditonalFieldsClasificationGuid;

        protected override Guid AdditionalFieldsClasificationGuid2 => Guid.Empty;

        public override string MainDescription => "Numer klienta";

        public override string AdditionalDescription => "Funkcja umożliwia wybór – jaka informacja jest pobierana i wstawiana podczas wysyłania dokumentu do KSeF w danych Nabywcy oraz Podmiotu innego – kod kontrahenta, identyfikator kontrahenta czy zawartość wskazanego aktywnego pola własnego kontrahenta. Możliwe jest także pozostawienie pustego pola ‘Numer klienta’ w dokumencie wysyłanym KSeF.";

        /// <summary>
        /// The setter unboxes value straight to KsefAdditionalSettingsClientNumberEnum, so it must
        /// receive a boxed value of that enum. A boxed int or any other type throws
        /// InvalidCastException.
        /// </summary>
        public override object SettingSelector
        {
            get => (KsefAdditionalSettingsClientNumberEnum)AdditionalSetting.SettingSelector;
            set
            {
                AdditionalSetting.SettingSelector = (short)(KsefAdditionalSettingsClientNumberEnum)value;

                OnPropertyChanged(nameof(SettingSelector));
                OnPropertyChanged(nameof(IsAdditionalFieldsEnabled));
            }
        }

        public KsefAdditionalSettingsClientNumberEnum SettingSelectorEnum
        {
            get => (KsefAdditionalSettingsClientNumberEnum)SettingSelector;

            // Assigning through SettingSelector boxes the enum, which is the form that setter
            // expects.
            set => SettingSelector = value;
        }

        public bool IsAdditionalFieldsEnabled => AdditionalSetting.SettingSelector == (short)KsefAdditionalSettingsClientNumberEnum.ContractorAdditionalField;

        /// <summary>
        /// Example: with ContractorAdditionalField chosen and no field selected this returns false,
        /// and GetSaveErrorMessage supplies the message. Any other option can be saved even when no
        /// field is selected.
        /// </summary>
        protected override bool CanSaveChanges()
            => SelectedAdditionalField != null || (KsefAdditionalSettingsClientNumberEnum)SettingSelector != KsefAdditionalSettingsClientNumberEnum.ContractorAdditionalField;

        protected override string GetSaveErrorMessage()
        {
            return "Proszę wybrać pole własne kontrahenta.";
        }

        /// <summary>
        /// All three properties derive from AdditionalSetting.SettingSelector, so they are
        /// announced again after the base cancel for bindings to reread them.
        /// </summary>
        protected override void CancelChanges()
        {
            base.CancelChanges();

            OnPropertyChanged(nameof(SettingSelector));
            OnPropertyChanged(nameof(SettingSelectorEnum));
            OnPropertyChanged(nameof(IsAdditionalFieldsEnabled));
        }
    }
}
