/*
 * Configures how delivery names from sales document items are handled when sending to KSeF, as one
 * concrete page of the KSeF additional settings built on KsefAdditionalSettingsBaseViewModel. The
 * overrides supply the setting type, the contractors additional-field classification and the texts
 * shown on the page. The selected option is kept as a short in the inherited AdditionalSetting and
 * is exposed both as object and as KsefAdditionalSettingsDeliveryNamesEnum.
 */
using PrilaDex.Common.Interfaces;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Consts;
using PrilaDex.Handel.Interfaces.Repositories;
using System;

namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
    public class KsefAdditionalSettingsDeliveryNamesViewModel : KsefAdditionalSettingsBaseViewModel
    {
        public KsefAdditionalSettingsDeliveryNamesViewModel(
            IKsefAdditionalSettingsRepository ksefAdditionalSettingsRepository,
            IAdditionalFieldsRepository additionalFieldsRepository,
            IShowMessage showMessage) : base(ksefAdditionalSettingsRepository, additionalFieldsRepository, showMessage)
        {
        }

        #region Base

        protected override KsefAdditionalSettingsEnum SettingType
        {
            get { return KsefAdditionalSettingsEnum.DeliveryNames; }
        }

        protected override Guid AdditionalFieldsClasificationGuid
        {
            get { return Clasifications.ContractorsAdditonalFieldsClasificationGuid; }
        }

        /// <summary>
        /// Returns Guid.Empty rather than a second classification; only the contractors
        /// classification is given for this setting.
        /// </summary>
        protected override Guid AdditionalFieldsClasificationGuid2
        {
            get { return Guid.Empty; }
        }

        public override string MainDescription
        {
            get
            {
                return "Nazwy dostaw";
            }
        }

        public override string AdditionalDescription
        {
            get
            {
                return
                    $"W strukturze KSeF nie przewidziano miejsca na informacje o dostawach w poszczególnych pozycjach dokumentu sprzedaży. " +
                    $"Poniższe opcje umożliwiają przekazanie odbiorcy faktury nazw dostaw z poszczególnych pozycji dokumentu sprzedaży. " +
                    $"Informacje o dostawach z pozycji dokumentu będą wysyłane do KSeF w elemencie ogólnego przeznaczenia, jakim jest 'DodatkowyOpis'.{Environment.NewLine}" +
                    $"Uwaga! Maksymalna długość pola w KSeF, w którym umieszczane będą nazwy dostaw wynosi 256 znaków. " +
                    $"W związku z tym, jeśli łączna długość wszystkich nazw dostaw z jednej pozycji (z uwzględnieniem separatorów) przekroczy tą długość – " +
                    $"wysyłana do KSeF informacja zostanie skrócona do 256 znaków.";
            }
        }

        /// <summary>
        /// Stores the option as a short in AdditionalSetting.SettingSelector and reads it back cast
        /// to KsefAdditionalSettingsDeliveryNamesEnum. The setter unboxes the incoming object to
        /// that enum first, so callers pass a boxed enum value, as SettingSelectorEnum's setter
        /// does.
        /// </summary>
        public override object SettingSelector
        {
            get
            {
                return (KsefAdditionalSettingsDeliveryNamesEnum)AdditionalSetting.SettingSelector;
            }
            set
            {
                AdditionalSetting.SettingSelector = (short)(KsefAdditionalSettingsDeliveryNamesEnum)value;
                OnPropertyChanged(nameof(SettingSelector));
            }
        }

        /// <summary>
        /// Typed view of SettingSelector for binding; its setter goes through SettingSelector, so
        /// storing and announcing the value happen in one place.
        /// </summary>
        public KsefAdditionalSettingsDeliveryNamesEnum SettingSelectorEnum
        {
            get { return (KsefAdditionalSettingsDeliveryNamesEnum)SettingSelector; }
            set { SettingSelector = value; }
        }

        /// <summary>
        /// Runs the base cancel first and then raises notifications for both selector properties,
        /// so bound controls re-read whatever value the base cancel left in AdditionalSetting.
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
