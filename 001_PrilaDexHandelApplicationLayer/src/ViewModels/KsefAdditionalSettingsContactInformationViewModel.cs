/*
 * Edits the contact-information setting, which is kept as a set of bit flags in the shared
 * AdditionalSetting.SettingSelector value. Three pairs of Send and NotSend booleans each expose
 * one flag, the FirstParty, SecondParty or ThirdParty bit, as two opposite properties. All writes
 * go through UpdateFlag or the SettingSelector setter, and both re-announce all seven properties
 * so every paired control stays consistent.
 */
using System;
using PrilaDex.Common.Interfaces;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Repositories;

namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
    public class KsefAdditionalSettingsContactInformationViewModel : KsefAdditionalSettingsBaseViewModel
    {
        public KsefAdditionalSettingsContactInformationViewModel(
                IKsefAdditionalSettingsRepository ksefAdditionalSettingsRepository,
                IAdditionalFieldsRepository additionalFieldsRepository,
                IShowMessage showMessage)
                : base(ksefAdditionalSettingsRepository, additionalFieldsRepository, showMessage)
        {
        }

        protected override KsefAdditionalSettingsEnum SettingType => KsefAdditionalSettingsEnum.ContactInformation;
        /// <summary>
        /// This setting returns Guid.Empty for both classification GUIDs the base class asks for.
        /// </summary>
        protected override Guid AdditionalFieldsClasificationGuid => Guid.Empty;
        protected override Guid AdditionalFieldsClasificationGuid2 => Guid.Empty;
        public override string MainDescription => "Dane kontaktowe";

        public override string AdditionalDescription => "Jeśli dane kontaktowe (e-mail, telefon) kontrahenta lub oddziału mają być przekazywane przez KSeF do odbiorcy dokumentu, przy użyciu poniższych opcji możliwe jest włączenie wysyłki tych informacji do KSeF.";

        /// <summary>
        /// Exposes the stored number as the flags enum. The setter accepts a boxed value of that
        /// enum and stores its numeric value as a short.
        /// </summary>
        public override object SettingSelector
        {
            get => (KsefAdditionalSettingsContactInformationEnum)AdditionalSetting.SettingSelector;
            set
            {
                AdditionalSetting.SettingSelector = (short)(KsefAdditionalSettingsContactInformationEnum)value;
                NotifyOnPropertyChangedForAllFlags();
            }
        }

        public bool ShouldSendForFirstParty
        {
            // True only when the FirstParty bit is set, whatever other bits are present.
            get => ((KsefAdditionalSettingsContactInformationEnum)(byte)SettingSelector &
                    KsefAdditionalSettingsContactInformationEnum.FirstParty) ==
                   KsefAdditionalSettingsContactInformationEnum.FirstParty;
            set => UpdateFlag(KsefAdditionalSettingsContactInformationEnum.FirstParty, value);
        }

        /// <summary>
        /// The negated twin of ShouldSendForFirstParty. Setting either twin writes the same single
        /// bit with opposite meaning.
        /// </summary>
        public bool ShouldNotSendForFirstParty
        {
            get => !ShouldSendForFirstParty;
            set => UpdateFlag(KsefAdditionalSettingsContactInformationEnum.FirstParty, !value);
        }

        public bool ShouldSendForSecondParty
        {
            get => ((KsefAdditionalSettingsContactInformationEnum)(byte)SettingSelector &
                    KsefAdditionalSettingsContactInformationEnum.SecondParty) ==
                   KsefAdditionalSettingsContactInformationEnum.SecondParty;
            set => UpdateFlag(KsefAdditionalSettingsContactInformationEnum.SecondParty, value);
        }

        public bool ShouldNotSendForSecondParty
        {
            get => !ShouldSendForSecondParty;
            set => UpdateFlag(KsefAdditionalSettingsContactInformationEnum.SecondParty, !value);
        }

        public bool ShouldSendForThirdParty
        {
            get => ((KsefAdditionalSettingsContactInformationEnum)(byte)SettingSelector &
                    KsefAdditionalSettingsContactInformationEnum.ThirdParty) ==
                   KsefAdditionalSettingsContactInformationEnum.ThirdParty;
            set => UpdateFlag(KsefAdditionalSettingsContactInformationEnum.ThirdParty, value);
        }

        public bool ShouldNotSendForThirdParty
        {
            get => !ShouldSendForThirdParty;
            set => UpdateFlag(KsefAdditionalSettingsContactInformationEnum.ThirdParty, !value);
        }

        /// <summary>
        /// Every flag property reads the same SettingSelector value, so a change to any bit can
        /// change several bindings; all seven are raised together.
        /// </summary>
        private void NotifyOnPropertyChangedForAllFlags()
        {
            OnPropertyChanged(nameof(SettingSelector));
            OnPropertyChanged(nameof(ShouldSendForFirstParty));
            OnPropertyChanged(nameof(ShouldNotSendForFirstParty));
            OnPropertyChanged(nameof(ShouldSendForSecondParty));
            OnPropertyChanged(nameof(ShouldNotSendForSecondParty));
            OnPropertyChanged(nameof(ShouldSendForThirdParty));
            OnPropertyChanged(nameof(ShouldNotSendForThirdParty));
        }

        /// <summary>
        /// Sets or clears one bit and leaves every other bit as it was. Example: with only
        /// FirstParty stored, UpdateFlag(SecondParty, true) gives FirstParty|SecondParty. A
        /// following UpdateFlag(FirstParty, false) then leaves SecondParty only.
        /// </summary>
        private void UpdateFlag(KsefAdditionalSettingsContactInformationEnum flag, bool value)
        {
            var settings = (KsefAdditionalSettingsContactInformationEnum)(byte)AdditionalSetting.SettingSelector;
            if (value)
            {
                settings |= flag;
            }
            else
            {
                settings &= ~flag;
            }
            AdditionalSetting.SettingSelector = (short)settings;
            NotifyOnPropertyChangedForAllFlags();
        }

        /// <summary>
        /// Saving is allowed for every combination of flags, including none set.
        /// </summary>
        protected override bool CanSaveChanges()
        {
            return true;
        }

        /// <summary>
        /// After the base class handles the cancel, every flag property is re-announced so bound
        /// controls reread the value that is then stored.
        /// </summary>
        protected override void CancelChanges()
        {
            base.CancelChanges();
            NotifyOnPropertyChangedForAllFlags();
        }
    }
}
