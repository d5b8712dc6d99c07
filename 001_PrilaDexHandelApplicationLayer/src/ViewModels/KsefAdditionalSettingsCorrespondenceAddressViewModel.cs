/*
 * Edits the correspondence-address setting as bit flags in AdditionalSetting.SettingSelector. Only
 * the SecondParty and ThirdParty flags are exposed, each as a pair of opposite Send and NotSend
 * booleans. Every write goes through UpdateFlag or the SettingSelector setter, and both
 * re-announce all five properties.
 */
using System;
using PrilaDex.Common.Interfaces;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Repositories;

namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
    public class KsefAdditionalSettingsCorrespondenceAddressViewModel : KsefAdditionalSettingsBaseViewModel
    {
        public KsefAdditionalSettingsCorrespondenceAddressViewModel(
                IKsefAdditionalSettingsRepository ksefAdditionalSettingsRepository,
                IAdditionalFieldsRepository additionalFieldsRepository,
                IShowMessage showMessage)
                : base(ksefAdditionalSettingsRepository, additionalFieldsRepository, showMessage)
        {
        }

        protected override KsefAdditionalSettingsEnum SettingType => KsefAdditionalSettingsEnum.CorrespondenceAddress;
        /// <summary>
        /// This setting returns Guid.Empty for both classification GUIDs the base class asks for.
        /// </summary>
        protected override Guid AdditionalFieldsClasificationGuid => Guid.Empty;
        protected override Guid AdditionalFieldsClasificationGuid2 => Guid.Empty;
        public override string MainDescription => "Adres korespondencyjny";

        public override string AdditionalDescription => "Jeśli adresy korespondencyjne kontrahenta mają być przekazywane przez KSeF do odbiorcy dokumentu, przy użyciu poniższych opcji możliwe jest włączenie wysyłki tych informacji do KSeF.";

        /// <summary>
        /// Exposes the stored number as the flags enum. The setter expects a boxed value of that
        /// enum and stores its numeric value as a short.
        /// </summary>
        public override object SettingSelector
        {
            get => (KsefAdditionalSettingsCorrespondenceAddressEnum)AdditionalSetting.SettingSelector;
            set
            {
                AdditionalSetting.SettingSelector = (short)(KsefAdditionalSettingsCorrespondenceAddressEnum)value;
                NotifyOnPropertyChangedForAllFlags();
            }
        }
        /// <summary>
        /// True only when the SecondParty bit is set, whatever other bits are present.
        /// </summary>
        public bool ShouldSendForSecondParty
        {
            get => ((KsefAdditionalSettingsCorrespondenceAddressEnum)(byte)SettingSelector &
                    KsefAdditionalSettingsCorrespondenceAddressEnum.SecondParty) ==
                   KsefAdditionalSettingsCorrespondenceAddressEnum.SecondParty;
            set => UpdateFlag(KsefAdditionalSettingsCorrespondenceAddressEnum.SecondParty, value);
        }

        /// <summary>
        /// The negated twin of ShouldSendForSecondParty. Setting either twin writes the same single
        /// bit with opposite meaning.
        /// </summary>
        public bool ShouldNotSendForSecondParty
        {
            get => !ShouldSendForSecondParty;
            set => UpdateFlag(KsefAdditionalSettingsCorrespondenceAddressEnum.SecondParty, !value);
        }

        public bool ShouldSendForThirdParty
        {
            get => ((KsefAdditionalSettingsCorrespondenceAddressEnum)(byte)SettingSelector &
                    KsefAdditionalSettingsCorrespondenceAddressEnum.ThirdParty) ==
                   KsefAdditionalSettingsCorrespondenceAddressEnum.ThirdParty;
            set => UpdateFlag(KsefAdditionalSettingsCorrespondenceAddressEnum.ThirdParty, value);
        }

        public bool ShouldNotSendForThirdParty
        {
            get => !ShouldSendForThirdParty;
            set => UpdateFlag(KsefAdditionalSettingsCorrespondenceAddressEnum.ThirdParty, !value);
        }

        /// <summary>
        /// Both flag pairs and the selector read the same stored value, so all five are raised on
        /// every change.
        /// </summary>
        private void NotifyOnPropertyChangedForAllFlags()
        {
            OnPropertyChanged(nameof(SettingSelector));
            OnPropertyChanged(nameof(ShouldSendForSecondParty));
            OnPropertyChanged(nameof(ShouldNotSendForSecondParty));
            OnPropertyChanged(nameof(ShouldSendForThirdParty));
            OnPropertyChanged(nameof(ShouldNotSendForThirdParty));
        }

        /// <summary>
        /// Changes only the requested bit; other bits, including any not shown by this view model,
        /// are kept. Example: with SecondParty stored, UpdateFlag(ThirdParty, true) gives
        /// SecondParty|ThirdParty.
        /// </summary>
        private void UpdateFlag(KsefAdditionalSettingsCorrespondenceAddressEnum flag, bool value)
        {
            var settings = (KsefAdditionalSettingsCorrespondenceAddressEnum)(byte)AdditionalSetting.SettingSelector;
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
        /// After the base class handles the cancel, all flag properties are re-announced so bound
        /// controls reread the value then stored.
        /// </summary>
        protected override void CancelChanges()
        {
            base.CancelChanges();
            NotifyOnPropertyChangedForAllFlags();
        }
    }
}
