/*
 * Lets the user choose whether packaging information from sales documents is sent to KSeF. The
 * option is stored as a short in the inherited AdditionalSetting. Changing it while the page is
 * editable shows a warning through the inherited message service before the new value is stored.
 * No additional-field classification is used and saving is always allowed.
 */
using PrilaDex.Common.Interfaces;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Repositories;
using System;

namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
    public class KsefAdditionalSettingsPackagesViewModel : KsefAdditionalSettingsBaseViewModel
    {
        public KsefAdditionalSettingsPackagesViewModel(
            IKsefAdditionalSettingsRepository ksefAdditionalSettingsRepository,
            IAdditionalFieldsRepository additionalFieldsRepository, IShowMessage showMessage) : base(ksefAdditionalSettingsRepository, additionalFieldsRepository, showMessage)
        {
        }

        #region Base

        protected override KsefAdditionalSettingsEnum SettingType
        {
            get { return KsefAdditionalSettingsEnum.Packages; }
        }

        /// <summary>
        /// Both classifications return Guid.Empty; this setting names no additional-field
        /// classification.
        /// </summary>
        protected override Guid AdditionalFieldsClasificationGuid
        {
            get { return Guid.Empty; }
        }

        protected override Guid AdditionalFieldsClasificationGuid2
        {
            get { return Guid.Empty; }
        }

        public override string MainDescription
        {
            get
            {
                return "Opakowania";
            }
        }

        public override string AdditionalDescription
        {
            get
            {
                return 
                    "Jeśli informacje o opakowaniach widniejące na zakładce ‘Opakowania’ dokumentu sprzedaży nie mają być przekazywane przez KSeF do odbiorcy dokumentu (w sekcji ‘Rozliczenie’), " +
                    @"to przy użyciu poniższej opcji możliwe jest wyłączenie wysyłki tych informacji do KSeF. " + Environment.NewLine +
                    @"Uwaga! Wartość kaucji za opakowania wpływa na kwotę rozrachunku w dokumencie sprzedaży towarów w opakowaniach kaucyjnych. Wyłączenie poniższej opcji spowoduje, że w dokumencie wysyłanym do KSeF kwota ‘Do zapłaty’ nie będzie uwzględniała wartości opakowań.";
            }
        }

        public override object SettingSelector
        {
            get
            {
                return (KsefAdditionalSettingsPackagesEnum)AdditionalSetting.SettingSelector;
            }
            // The warning is informational only: it appears when the page is not read-only and the
            // new value differs from the stored one, and the assignment below runs whatever the
            // user does with the message. Choosing the option that is already stored shows
            // nothing.
            set
            {
                if (!IsReadOnly && ShouldShowWarningMessage(AdditionalSetting.SettingSelector, (short)value))
                {
                    ShowWarningMessage();
                }

                AdditionalSetting.SettingSelector = (short)(KsefAdditionalSettingsPackagesEnum)value;
                OnPropertyChanged(nameof(SettingSelector));
            }
        }

        /// <summary>
        /// Returns true whenever the two values differ; equal values mean no warning.
        /// </summary>
        private bool ShouldShowWarningMessage(short oldValue, short newValue)
        {
            return !(oldValue == newValue);
        }

        private void ShowWarningMessage()
        {
            _showMessage.ShowMessage("Uwaga! Przed zmianą opcji upewnij się, że wszystkie dokumenty sprzedaży mogące zawierać towary z przypisanymi opakowaniami zostały zamknięte " +
                "oraz że nie istnieją w buforze niewystawione dokumenty z takimi towarami.");
        }

        public KsefAdditionalSettingsPackagesEnum SettingSelectorEnum
        {
            get { return (KsefAdditionalSettingsPackagesEnum)SettingSelector; }
            set { SettingSelector = value; }
        }

        /// <summary>
        /// Always true: any package option is a complete choice, so no selection check runs before
        /// saving.
        /// </summary>
        protected override bool CanSaveChanges()
        {
            return true;
        }

        /// <summary>
        /// Announces both selector properties after the base cancel, so bindings pick up whatever
        /// value it left in AdditionalSetting.
        /// </summary>
        protected override void CancelChanges()
        {
            base.CancelChanges();
            OnPropertyChanged(nameof(SettingSelector));
            OnPropertyChanged(nameof(SettingSelectorEnum));
        }

        #endregion Base
    }
}
