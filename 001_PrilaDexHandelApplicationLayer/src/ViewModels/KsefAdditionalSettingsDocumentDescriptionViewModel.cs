/*
 * Exposes the document description option for KSeF as a bindable view model. The chosen option is
 * stored as a short in the shared AdditionalSetting and converted to and from
 * KsefAdditionalSettingsDocumentDescriptionEnum on each read and write. SettingSelector serves the
 * base class as an object, and SettingSelectorEnum gives views a typed property over the same
 * stored value.
 */
using PrilaDex.Common.Interfaces;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Repositories;
using System;

namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
    public class KsefAdditionalSettingsDocumentDescriptionViewModel : KsefAdditionalSettingsBaseViewModel
    {
        public KsefAdditionalSettingsDocumentDescriptionViewModel(IKsefAdditionalSettingsRepository ksefAdditionalSettingsRepository, IAdditionalFieldsRepository additionalFieldsRepository, IShowMessage showMessage)
            : base(ksefAdditionalSettingsRepository, additionalFieldsRepository, showMessage)
        {
        }

        protected override KsefAdditionalSettingsEnum SettingType => KsefAdditionalSettingsEnum.DocumentDescription;

        protected override Guid AdditionalFieldsClasificationGuid => Guid.Empty;

        protected override Guid AdditionalFieldsClasificationGuid2 => Guid.Empty;

        public override string MainDescription => "Opis dokumentu";

        public override string AdditionalDescription =>
            "Jeśli informacje widniejące w polu Opis dokumentu nagłówka dokumentu sprzedaży nie mają być przekazywane przez KSeF do odbiorcy dokumentu, przy użyciu poniższej opcji możliwe jest wyłączenie wysyłki zawartości tego pola w elemencie ogólnego przeznaczenia, jakim jest 'DodatkowyOpis'.";

        public override object SettingSelector
        {
            // Each read converts the stored short again, so nothing is cached here and the value
            // tracks AdditionalSetting directly.
            get => (KsefAdditionalSettingsDocumentDescriptionEnum)AdditionalSetting.SettingSelector;
            set
            {
                AdditionalSetting.SettingSelector = (short)(KsefAdditionalSettingsDocumentDescriptionEnum)value;
                // Only SettingSelector is announced here; SettingSelectorEnum is announced by name
                // only when changes are cancelled.
                OnPropertyChanged(nameof(SettingSelector));
            }
        }

        public KsefAdditionalSettingsDocumentDescriptionEnum SettingSelectorEnum
        {
            get => (KsefAdditionalSettingsDocumentDescriptionEnum)SettingSelector;
            set => SettingSelector = value;
        }

        /// <summary>
        /// No validation applies to this setting, so saving is allowed in every state.
        /// </summary>
        protected override bool CanSaveChanges() => true;

        protected override void CancelChanges()
        {
            base.CancelChanges();
            // Both selector properties are announced after the base cancel so bound controls
            // re-read the value held in AdditionalSetting.
            OnPropertyChanged(nameof(SettingSelector));
            OnPropertyChanged(nameof(SettingSelectorEnum));
        }
    }
}
