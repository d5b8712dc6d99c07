/*
 * Configures whether the receiver of a sales document is added to the related parties list sent to
 * KSeF, with or without a tax identifier, or not at all. The chosen option is kept as a short in
 * the inherited AdditionalSetting, and SettingBoolUserValue holds an extra checkbox that only one
 * option uses. The selector setter keeps the two consistent by clearing the boolean for every
 * other option. NotifyOnPropertyChanged refreshes every dependent binding after a change or a
 * cancel. The long help text is given as numbered parts instead of through AdditionalDescription.
 */
using PrilaDex.Common.Interfaces;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Consts;
using PrilaDex.Handel.Interfaces.Repositories;
using System;

namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
    public class KsefAdditionalSettingsReceiverViewModel: KsefAdditionalSettingsBaseViewModel
    {
        public KsefAdditionalSettingsReceiverViewModel(
            IKsefAdditionalSettingsRepository ksefAdditionalSettingsRepository,
            IAdditionalFieldsRepository additionalFieldsRepository, IShowMessage showMessage) : base(ksefAdditionalSettingsRepository, additionalFieldsRepository, showMessage)
        {
        }

        #region Base

        protected override KsefAdditionalSettingsEnum SettingType
        {
            get { return KsefAdditionalSettingsEnum.Receiver; }
        }

        protected override Guid AdditionalFieldsClasificationGuid
        {
            get { return Clasifications.ContractorsAdditonalFieldsClasificationGuid; }
        }

        protected override Guid AdditionalFieldsClasificationGuid2
        {
            get { return System.Guid.Empty; }
        }

        public override string MainDescription 
        {
            get
            {
                return "Odbiorca";
            }
        }

        /// <summary>
        /// Returns an empty string; the help text for this page comes from the
        /// AdditionalDescription_Part1 to Part9 properties instead.
        /// </summary>
        public override string AdditionalDescription
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// The parts read in numeric order as one continuous text; the _Bold parts are separate
        /// properties so a view can format them differently from the text around them.
        /// </summary>
        public string AdditionalDescription_Part1
        {
            get
            {
                return "Po dodaniu ";
            }
        }

        public string AdditionalDescription_Part2_Bold
        {
            get
            {
                return "Odbiorcy";
            }
        }

        public string AdditionalDescription_Part3
        {
            get
            {
                return " do dokumentu, może on zostać automatycznie dodany na listę ";
            }
        }
        public string AdditionalDescription_Part4_Bold
        {
            get
            {
                return "Podmiotów powiązanych.";
            }
        }

        public string AdditionalDescription_Part5
        {
            get
            {
                return " W przypadku zaznaczenia opcji 'Dodaj Odbiorcę dokumentu do Podmiotów powiązanych z identyfikatorem podatkowym' - dane Odbiorcy wraz z identyfikatorem podatkowym (np. NIP) - znajdą się ";
            }
        }

        public string AdditionalDescription_Part6_Bold
        {
            get
            {
                return "na liście w oknie Podmioty powiązane a Odbiorca będzie miał wgląd do faktury po zalogowaniu do KSeF";
            }
        }

        public string AdditionalDescription_Part7
        {
            get
            {
                return " - na zakładce 'Faktury podmiotu innego (Podmiot3)'. Jeśli zaznaczono opcję 'Dodaj Odbiorcę dokumentu do Podmiotów powiązanych bez identyfikatora podatkowego' - Odbiorca dokumentu również zostanie dodany do listy Podmiotów powiązanych, ale nie zostanie dodany jego identyfikator podatkowy (np. NIP) - ";
            }
        }

        public string AdditionalDescription_Part8_Bold
        {
            get
            {
                return "typ identyfikatora";
            }
        }

        public string AdditionalDescription_Part9
        {
            get
            {
                return " zostanie ustawiony jako 'Brak'. Możliwa jest również rezygnacja z automatycznego dodawania Odbiorców dokumentów do Podmiotów powiązanych przy użyciu opcji 'Nie dodawaj Odbiorcy dokumentu do Podmiotów powiązanych'";
            }
        }


        public override object SettingSelector
        {
            get
            {
                return (KsefAdditionalSettingsReceiverEnum)AdditionalSetting.SettingSelector;
            }
            // Storing any option other than AddByRelatedPartNipJpkFa3AdditionalInfoSendNip forces
            // SettingBoolUserValue to false, so the checkbox value does not survive a switch away.
            // Example: with the checkbox true, choosing another option clears it, and choosing
            // AddByRelatedPartNipJpkFa3AdditionalInfoSendNip again leaves it false until the user
            // ticks it.
            set
            {
                AdditionalSetting.SettingSelector = (short)(KsefAdditionalSettingsReceiverEnum)value;

                if (AdditionalSetting.SettingSelector != (short)KsefAdditionalSettingsReceiverEnum.AddByRelatedPartNipJpkFa3AdditionalInfoSendNip)
                {
                    AdditionalSetting.SettingBoolUserValue = false;
                }

                NotifyOnPropertyChanged();
            }
        }

        public KsefAdditionalSettingsReceiverEnum SettingSelectorEnum
        {
            get { return (KsefAdditionalSettingsReceiverEnum)SettingSelector; }
            set { SettingSelector = value; }
        }

        /// <summary>
        /// Enables the checkbox only for AddByRelatedPartNipJpkFa3AdditionalInfoSendNip, the one
        /// option for which the selector setter keeps SettingBoolUserValue.
        /// </summary>
        public bool IsSendNipInAdditionaInfoEnabled
        {
            get { return AdditionalSetting.SettingSelector == (short)KsefAdditionalSettingsReceiverEnum.AddByRelatedPartNipJpkFa3AdditionalInfoSendNip; }
        }

        /// <summary>
        /// Reads and writes SettingBoolUserValue directly; the setter itself does not check which
        /// option is selected.
        /// </summary>
        public bool IsSendNipInAdditionaInfoCheched
        { 
            get { return AdditionalSetting.SettingBoolUserValue; }
            set
            { 
                AdditionalSetting.SettingBoolUserValue = value;
                OnPropertyChanged(nameof(IsSendNipInAdditionaInfoCheched));
            }
        }

        /// <summary>
        /// Raises all four properties that depend on the stored selector or the boolean; both the
        /// selector setter and CancelChanges use it, so the checkbox's enabled and checked states
        /// refresh together with the option.
        /// </summary>
        private void NotifyOnPropertyChanged()
        {
            OnPropertyChanged(nameof(SettingSelector));
            OnPropertyChanged(nameof(SettingSelectorEnum));
            OnPropertyChanged(nameof(IsSendNipInAdditionaInfoEnabled));
            OnPropertyChanged(nameof(IsSendNipInAdditionaInfoCheched));
        }

        protected override void CancelChanges()
        {
            base.CancelChanges();
            NotifyOnPropertyChanged();
        }

        #endregion Base
    }
}
