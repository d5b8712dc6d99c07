/*
 * Settings panel for one KSeF setting that switches on the entry of optional extra information
 * sent with documents. It finds its stored record through SettingType. It exposes an enable flag
 * and a selector, and both read and write the loaded AdditionalSetting record directly. After a
 * cancel it raises change notifications again so the view shows the reloaded values.
 */
using System;
using Prism.Commands;
using PrilaDex.Common.Application.AdapterClasses;
using PrilaDex.Common.Interfaces;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.ExportData;
using PrilaDex.Handel.Interfaces;
using PrilaDex.Handel.Interfaces.Repositories;
namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
    public class KsefAdditionalSettingsAdditionalInformationViewModel : KsefAdditionalSettingsBaseViewModel
    {
        public KsefAdditionalSettingsAdditionalInformationViewModel(IKsefAdditionalSettingsRepository ksefAdditionalSettingsRepository,
            IAdditionalFieldsRepository additionalFieldsRepository,
            IShowMessage showMessage
        ) : base(ksefAdditionalSettingsRepository, additionalFieldsRepository, showMessage)
        { }

        /// <summary>
        /// Identifies which settings record this panel loads and updates.
        /// </summary>
        protected override KsefAdditionalSettingsEnum SettingType => KsefAdditionalSettingsEnum.KSEF_ADDITIONAL_INFORMATION;

        /// <summary>
        /// This setting uses no additional-field classification, so both guids are empty.
        /// </summary>
        protected override Guid AdditionalFieldsClasificationGuid => Guid.Empty;
        protected override Guid AdditionalFieldsClasificationGuid2 => Guid.Empty;

        public override string MainDescription => "Informacje dodatkowe";
        public override string AdditionalDescription => "Włączenie opcji umożliwia wprowadzanie dodatkowych (opcjonalnych) informacji, które będą wysyłane do KSeF. Okno do wprowadzania dodatkowych informacji można otworzyć przyciskiem w nowym oknie dokumentu sprzedaży lub pod prawym przyciskiem myszy w oknie klasycznym sprzedaży.";

        /// <summary>
        /// The record stores the selector as a short, and it is cast to and from the enum on every
        /// access. Setting it writes straight into the loaded record but does not persist it.
        /// </summary>
        public override object SettingSelector
        {
            get => (KsefAdditionalSettingsDeliveryAddressEnum)AdditionalSetting.SettingSelector;
            set
            {
                AdditionalSetting.SettingSelector = (short)(KsefAdditionalSettingsDeliveryAddressEnum)value;
                OnPropertyChanged();
            }
        }

        public bool IsAdditionalInformationEnabled
        {
            // Backed by the record's boolean user value, so a change lives only in the in-memory
            // record until a save.
            get => AdditionalSetting.SettingBoolUserValue;
            set
            {
                AdditionalSetting.SettingBoolUserValue = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Typed view of SettingSelector for enum-bound controls. Assignment goes through
        /// SettingSelector, which raises its own notification.
        /// </summary>
        public KsefAdditionalSettingsDeliveryAddressEnum SettingSelectorEnum { get => (KsefAdditionalSettingsDeliveryAddressEnum)SettingSelector; set { SettingSelector = value; } }

        /// <summary>
        /// Nothing on this panel needs validation, so any state can be saved.
        /// </summary>
        protected override bool CanSaveChanges()
        {
            return true;
        }

        protected override void CancelChanges()
        {
            base.CancelChanges();
            // These properties only notify when they are assigned, not when the record is
            // reloaded, so each one is raised here after the base cancel.
            OnPropertyChanged(nameof(SettingSelector));
            OnPropertyChanged(nameof(SettingSelectorEnum));
            OnPropertyChanged(nameof(IsAdditionalInformationEnabled));
        }
    }
}
