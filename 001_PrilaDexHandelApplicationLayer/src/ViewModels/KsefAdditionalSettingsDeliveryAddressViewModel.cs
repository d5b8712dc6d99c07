/*
 * Backs the KSeF delivery-address setting screen. The user picks where in the invoice the
 * customer's delivery address goes. In the two shipping-address modes the user also picks a
 * transport kind and a cargo kind from fixed lists, each with free text when its "other" entry is
 * chosen. The selector is stored as a short on AdditionalSetting and read back as the enum, while
 * the two chosen fields come from the base class, filled through GetUserFields and GetUserFields2.
 * Every change to the selector or to either chosen field re-raises the six Is...Enabled flags, and
 * saving is gated by six checks that CanSaveChanges and GetSaveErrorMessage share.
 */
using DevExpress.Mvvm;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Tools;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Repositories;
using Symfonia.PL.Common.eArchive.DTO.Enums;
using System.Collections.Generic;

namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
    /// <summary>
    /// Transport kind lives in SelectedAdditionalField with its description in
    /// AdditionalSetting.CustomStringUserValue. Cargo kind lives in SelectedAdditionalField2 with
    /// its description in CustomStringUserValue2.
    /// </summary>
    public class KsefAdditionalSettingsDeliveryAddressViewModel : KsefAdditionalSettingsCustomValueUserBaseViewModel
    {


        /// <summary>
        /// Runs ExecuteSynchroTransportOtherDescription, which wipes the transport description once
        /// the chosen kind is no longer 9. The SelectedAdditionalField setter itself never clears
        /// it, so the description is only reset when this command is executed.
        /// </summary>
        public DelegateCommand TransportEditValueChangedCommand { get; private set; }
        /// <summary>
        /// Cargo counterpart of the command above; it clears CustomStringUserValue2 unless the
        /// cargo kind is 21.
        /// </summary>
        public DelegateCommand CargoEditValueChangedCommand { get; private set; }

        public KsefAdditionalSettingsDeliveryAddressViewModel(
             IKsefAdditionalSettingsRepository ksefAdditionalSettingsRepository,
             IShowMessage showMessage)
            : base(ksefAdditionalSettingsRepository, showMessage)
        {
            TransportEditValueChangedCommand = new DelegateCommand(ExecuteSynchroTransportOtherDescription);
            CargoEditValueChangedCommand = new DelegateCommand(ExecuteSynchroCargoOtherDescription);
        }

        /// <summary>
        /// Identifies this setting to the base class as DeliveryAddress.
        /// </summary>
        protected override KsefAdditionalSettingsEnum SettingType => KsefAdditionalSettingsEnum.DeliveryAddress;

        public override string MainDescription => "Adres dostawy";

        /// <summary>
        /// Display text only; no logic in this class reads it.
        /// </summary>
        public override string AdditionalDescription => "Pola 'Adres pośredni wysyłki' oraz 'Adres miejsca docelowego, do którego został zlecony transport' w sekcji 'Wysyłka' struktury KSeF nie są domyślnie wypełniane. " +
                                                        "Informacje z adresu dostawy kontrahenta nie są inicjalnie wykorzystywane przy wysyłce do KSeF. Opcja umożliwia wybór miejsca w fakturze KSeF, " +
                                                        "w którym zostaną umieszczone informacje o adresie dostawy. Użytkownik może zdecydować, czy dane adresowe pobierane z adresu dostawy kontrahenta wybranego w dokumencie sprzedaży (adres, kraj, GLN) " +
                                                        "będą wysyłane do KSeF i w którym miejscu mają zostać umieszczone.";

        public override object SettingSelector
        {
            // The stored value is a short. Reading converts it to the enum, which is why
            // SettingSelectorEnum can cast the boxed result directly.
            get => AdditionalSetting.SettingSelector.As<KsefAdditionalSettingsDeliveryAddressEnum>();
            set
            {
                // Whatever the binding passes is converted to the enum first and then to short for
                // storage, so the stored form is always the short.
                AdditionalSetting.SettingSelector = value.As<KsefAdditionalSettingsDeliveryAddressEnum>().As<short>();
                
                // All six flags below are derived from SettingSelector, so each must be
                // re-announced here or the view keeps stale enabled states after the mode changes.
                OnPropertyChanged(nameof(SettingSelector));
                OnPropertyChanged(nameof(IsIntermediateShippingEnabled));      
                OnPropertyChanged(nameof(IsIntermediateShippingTransportDescriptionEnabled));
                OnPropertyChanged(nameof(IsIntermediateShippingCargoDescriptionEnabled));
                OnPropertyChanged(nameof(IsOrderedDestinationTransportEnabled)); 
                OnPropertyChanged(nameof(IsOrderedDestinationTransportDescriptionEnabled));
                OnPropertyChanged(nameof(IsOrderedDestinationTransportCargoDescriptionEnabled));

            }
        }

        public KsefAdditionalSettingsDeliveryAddressEnum SettingSelectorEnum
        {
            get
            {
                // Typed view of SettingSelector for bindings that need the enum rather than
                // object. The cast holds because the getter above returns the boxed enum.
                return (KsefAdditionalSettingsDeliveryAddressEnum)SettingSelector;
            }
            set
            {
                // Routes through SettingSelector so that storage and the flag notifications stay
                // in one place.
                SettingSelector = value;
            }
        }


        public override CustomValueUserField SelectedAdditionalField
        {
            get
            {
                return base.SelectedAdditionalField;
            }
            set
            {
                // The description-enabled flags depend on this field's Index, so they are
                // re-raised after the base has stored the new value.
                base.SelectedAdditionalField = value;
                OnPropertyChanged(nameof(IsIntermediateShippingEnabled));
                OnPropertyChanged(nameof(IsIntermediateShippingTransportDescriptionEnabled));
                OnPropertyChanged(nameof(IsIntermediateShippingCargoDescriptionEnabled));
                OnPropertyChanged(nameof(IsOrderedDestinationTransportEnabled));
                OnPropertyChanged(nameof(IsOrderedDestinationTransportDescriptionEnabled));
                OnPropertyChanged(nameof(IsOrderedDestinationTransportCargoDescriptionEnabled));

            }
        }

        private void ExecuteSynchroTransportOtherDescription()
        {
            //Wartość 9(inny), jest dodawana na GetTransportKninds()
            if ((this.SelectedAdditionalField?.Index ?? 0) != 9)
            {
                // A missing selection counts as 0, so it clears too. Example: switching the
                // transport kind from 9 to 3 sets the description to null, so stale "other" text
                // is not saved next to a standard kind.
                AdditionalSetting.CustomStringUserValue = null;
                // Raising for AdditionalSetting makes the bound description editor re-read the
                // cleared value.
                OnPropertyChanged(nameof(AdditionalSetting));
            }
        }

        private void ExecuteSynchroCargoOtherDescription()
        {
            //Wartość 21(inny), jest dodawana na GetCargosKinds()
            if ((this.SelectedAdditionalField2?.Index ?? 0) != 21)
            {
                // Same as the transport case but keyed on cargo kind 21. Example: moving from 21
                // to 9 nulls CustomStringUserValue2.
                AdditionalSetting.CustomStringUserValue2 = null;
                OnPropertyChanged(nameof(AdditionalSetting));
            }
        }

        public override CustomValueUserField SelectedAdditionalField2
        {
            get
            {
                return base.SelectedAdditionalField2;
            }
            set
            {
                // Re-raises the same flags as the transport setter, since the cargo-description
                // flags read this field's Index.
                base.SelectedAdditionalField2 = value;
                OnPropertyChanged(nameof(IsIntermediateShippingEnabled));
                OnPropertyChanged(nameof(IsIntermediateShippingTransportDescriptionEnabled));
                OnPropertyChanged(nameof(IsIntermediateShippingCargoDescriptionEnabled));
                OnPropertyChanged(nameof(IsOrderedDestinationTransportEnabled));
                OnPropertyChanged(nameof(IsOrderedDestinationTransportDescriptionEnabled));
                OnPropertyChanged(nameof(IsOrderedDestinationTransportCargoDescriptionEnabled));

            }
        }



        /// <summary>
        /// True only when transport kind 9 is chosen and its description is null or empty. This
        /// check applies whatever the selector mode is, not just in the two shipping modes.
        /// </summary>
        private bool IsOtherTransportWithoutDescription()
        {
            //9 Inny
            return (this.SelectedAdditionalField?.Index == 9 && string.IsNullOrEmpty(AdditionalSetting.CustomStringUserValue));
        }

        /// <summary>
        /// True only when cargo kind 21 is chosen and its description is null or empty. The cargo
        /// entry with Index 11 is treated like any other kind and needs no description.
        /// </summary>
        private bool IsOtherCargoWithoutDescription()
        {
            //21 Inny
            return (this.SelectedAdditionalField2?.Index == 21 && string.IsNullOrEmpty(AdditionalSetting.CustomStringUserValue2));
        }

        private bool IsIntermediateShippingAddressWithoutRequiredSelectedTransport()
        {
            // A null selection and Index 0 both count as nothing chosen. This rule only applies
            // when the intermediate-shipping mode is selected.
            return IsIntermediateShippingEnabled && (SelectedAdditionalField == null || SelectedAdditionalField.Index == 0);
        }

        private bool IsIntermediateShippingAddressWithoutRequiredSelectedCargo()
        {
            // Cargo counterpart of the previous check, under the same intermediate-shipping
            // condition.
            return IsIntermediateShippingEnabled && (SelectedAdditionalField2 == null || SelectedAdditionalField2.Index == 0);
        }
        private bool IsOrderedDestinationTransportAddressWithoutRequiredSelectedTransport()
        {
            // Same rule for the ordered-destination mode. Example: selector set to
            // OnDispatchAddressToWaybillBill with no transport chosen returns true and blocks
            // saving.
            return IsOrderedDestinationTransportEnabled && (SelectedAdditionalField == null || SelectedAdditionalField.Index == 0);
        }

        private bool IsOrderedDestinationTransportAddressWithoutRequiredSelectedCargo()
        {
            // Cargo requirement for the ordered-destination mode, with null or Index 0 meaning
            // nothing chosen.
            return IsOrderedDestinationTransportEnabled && (SelectedAdditionalField2 == null || SelectedAdditionalField2.Index == 0);
        }


        /// <summary>
        /// Saving is allowed only when none of the six conditions holds. The checks have no side
        /// effects, so the order they are computed in here does not affect the result. Example:
        /// intermediate-shipping mode, transport 3 and cargo null makes the cargo check true, so
        /// this returns false.
        /// </summary>
        protected override bool CanSaveChanges()
        {
            bool isOtherTransportWithoutDescription = IsOtherTransportWithoutDescription();
            bool isOtherCargoWithoutDescription = IsOtherCargoWithoutDescription();
            bool isAddressWithoutRequiredSelectedTransport = IsIntermediateShippingAddressWithoutRequiredSelectedTransport();
            bool isAddressWithoutRequiredSelectedCargo = IsIntermediateShippingAddressWithoutRequiredSelectedCargo();
            bool isDestinationWithoutRequiredSelectedTransport = IsOrderedDestinationTransportAddressWithoutRequiredSelectedTransport();
            bool isDestinationWithoutRequiredSelectedCargo = IsOrderedDestinationTransportAddressWithoutRequiredSelectedCargo();

            return !isOtherTransportWithoutDescription
                && !isOtherCargoWithoutDescription
                && !isAddressWithoutRequiredSelectedTransport
                && !isAddressWithoutRequiredSelectedCargo
                && !isDestinationWithoutRequiredSelectedTransport
                && !isDestinationWithoutRequiredSelectedCargo;
        }

        /// <summary>
        /// Returns the message for the first failing rule in a fixed priority: the two "other"
        /// description rules, then intermediate shipping (transport, then cargo), then ordered
        /// destination. It returns an empty string exactly when CanSaveChanges would return true,
        /// because both use the same six checks.
        /// </summary>
        protected override string GetSaveErrorMessage()
        {
            if (IsOtherTransportWithoutDescription())
            {
                return "W przypadku wybrania rodzaju transportu 'Inny' należy podać opis transportu.";
            }

            if (IsOtherCargoWithoutDescription())
            {
                return "W przypadku wybrania rodzaju ładunku 'Inny' należy podać opis ładunku.";
            }


            if (IsIntermediateShippingAddressWithoutRequiredSelectedTransport())
            {
                return "Dla opcji 'Adres pośredni wysyłki' należy wybrać wymagany rodzaj transportu.";
            }

            if (IsIntermediateShippingAddressWithoutRequiredSelectedCargo())
            {
                return "Dla opcji 'Adres pośredni wysyłki' należy wybrać wymagany rodzaj ładunku.";
            }

            if (IsOrderedDestinationTransportAddressWithoutRequiredSelectedTransport())
            {
                return "Dla opcji 'Adres miejsca docelowego, do którego został zlecony transport' należy wybrać wymagany rodzaj transportu.";
            }

            if (IsOrderedDestinationTransportAddressWithoutRequiredSelectedCargo())
            {
                return "Dla opcji 'Adres miejsca docelowego, do którego został zlecony transport' należy wybrać wymagany rodzaj ładunku.";
            }

            return string.Empty;
        }




        /// <summary>
        /// True when the delivery address is to go into the intermediate shipping address. It
        /// compares the raw stored short with the enum value cast to short.
        /// </summary>
        public bool IsIntermediateShippingEnabled
        {
            get { return AdditionalSetting.SettingSelector == (short)KsefAdditionalSettingsDeliveryAddressEnum.OnDeliveryAddressToWaybillBill; }
        }

        /// <summary>
        /// The transport description box is editable only in this mode and only with transport kind
        /// 9.
        /// </summary>
        public bool IsIntermediateShippingTransportDescriptionEnabled
        {
            //9 Inny
            get { return IsIntermediateShippingEnabled && SelectedAdditionalField?.Index == 9; }
        }

        /// <summary>
        /// The cargo description box is editable only in this mode and only with cargo kind 21.
        /// </summary>
        public bool IsIntermediateShippingCargoDescriptionEnabled
        {
            //21 Inny
            get { return IsIntermediateShippingEnabled && SelectedAdditionalField2?.Index == 21; }
        }

        /// <summary>
        /// True when the delivery address is to go into the ordered transport destination; it uses
        /// the same short comparison as above.
        /// </summary>
        public bool IsOrderedDestinationTransportEnabled
        {
            get { return AdditionalSetting.SettingSelector == (short)KsefAdditionalSettingsDeliveryAddressEnum.OnDispatchAddressToWaybillBill; }
        }    

        /// <summary>
        /// Destination-mode counterpart of the transport description flag: it is true only when
        /// this mode is on and the kind is 9.
        /// </summary>
        public bool IsOrderedDestinationTransportDescriptionEnabled
        {
            //9 Inny
            get { return IsOrderedDestinationTransportEnabled && SelectedAdditionalField?.Index == 9; }
        }

        /// <summary>
        /// Destination-mode counterpart of the cargo description flag: it is true only when this
        /// mode is on and the kind is 21.
        /// </summary>
        public bool IsOrderedDestinationTransportCargoDescriptionEnabled
        {
            //21 Inny
            get { return IsOrderedDestinationTransportEnabled && SelectedAdditionalField2?.Index == 21; }
        }



        /// <summary>
        /// After the base cancel runs, every property derived from the setting is re-announced,
        /// including SettingSelectorEnum, so both selector bindings and all enabled states refresh.
        /// </summary>
        protected override void CancelChanges()
        {
            base.CancelChanges();

            OnPropertyChanged(nameof(SettingSelector));
            OnPropertyChanged(nameof(SettingSelectorEnum));
            OnPropertyChanged(nameof(IsIntermediateShippingEnabled));
            OnPropertyChanged(nameof(IsIntermediateShippingTransportDescriptionEnabled));
            OnPropertyChanged(nameof(IsIntermediateShippingCargoDescriptionEnabled));
            OnPropertyChanged(nameof(IsOrderedDestinationTransportEnabled));
            OnPropertyChanged(nameof(IsOrderedDestinationTransportDescriptionEnabled));
            OnPropertyChanged(nameof(IsOrderedDestinationTransportCargoDescriptionEnabled));

        }


        /// <summary>
        /// Builds a new list on every call, with Index running 1 to 21 in order. The checks compare
        /// Index values, not list positions, and 21 is the only index the description rules treat
        /// as "other".
        /// </summary>
        private List<CustomValueUserField> GetCargosKinds()
        {
            return new List<CustomValueUserField>() {

                    new CustomValueUserField
                    {
                        Index = 1,
                        Value = KsefTransportV2Ladunek.Materialy.GetDescription()
                    },
                    new CustomValueUserField
                    {
                        Index = 2,
                        Value = KsefTransportV2Ladunek.Energia.GetDescription()
                    },
                    new CustomValueUserField
                    {
                        Index = 3,
                        Value = KsefTransportV2Ladunek.PalletABC.GetDescription()
                    },
                    new CustomValueUserField
                    {
                        Index = 4,
                        Value = KsefTransportV2Ladunek.Wszystko.GetDescription()
                    },
                    new CustomValueUserField
                    {
                        Index = 5,
                        Value = KsefTransportV2Ladunek.Sytem.GetDescription()
                    },
                    new CustomValueUserField
                    {
                        Index = 6,
                        Value = KsefTransportV2Ladunek.PaliwoDoSilnikaLotniczego.GetDescription()
                    },
                    new CustomValueUserField
                    {
                        Index = 7,
                        Value = KsefTransportV2Ladunek.TowarGazowy.GetDescription()
                    },
                    new CustomValueUserField
                    {
                        Index = 8,
                        Value = KsefTransportV2Ladunek.Chemikalia.GetDescription()
                    },
                    new CustomValueUserField
                    {
                        Index = 9,
                        Value = KsefTransportV2Ladunek.Zywnosc.GetDescription()
                    },
                    new CustomValueUserField
                    {
                        Index = 10,
                        Value = KsefTransportV2Ladunek.PasazerowieIBagaz.GetDescription()
                    },
                    new CustomValueUserField
                    {
                        Index = 11,
                        Value = KsefTransportV2Ladunek.Inne.GetDescription()
                    },
                    new CustomValueUserField
                    {
                        Index = 12,
                        Value = KsefTransportV2Ladunek.Zwierzeta.GetDescription()
                    },
                    new CustomValueUserField
                    {
                        Index = 13,
                        Value = KsefTransportV2Ladunek.Plyny.GetDescription()
                    },
                    new CustomValueUserField
                    {
                        Index = 14,
                        Value = KsefTransportV2Ladunek.Drewno.GetDescription()
                    },
                    new CustomValueUserField
                    {
                        Index = 15,
                        Value = KsefTransportV2Ladunek.MateralyBudowlane.GetDescription()
                    },
                    new CustomValueUserField
                    {
                        Index = 16,
                        Value = KsefTransportV2Ladunek.Kontener.GetDescription()
                    },
                    new CustomValueUserField
                    {
                        Index = 17,
                        Value = KsefTransportV2Ladunek.Ladunki.GetDescription()
                    },
                    new CustomValueUserField
                    {
                        Index = 18,
                        Value = KsefTransportV2Ladunek.PojazdySamochodowe.GetDescription()
                    },
                    new CustomValueUserField
                    {
                        Index = 19,
                        Value = KsefTransportV2Ladunek.Produkty.GetDescription()
                    },
                    new CustomValueUserField
                    {
                        Index = 20,
                        Value = KsefTransportV2Ladunek.SamochodyCiezarowe.GetDescription()
                    },
                    new CustomValueUserField
                    {
                        Index = 21,
                        Value = KsefTransportV2Ladunek.Others.GetDescription()
                    }
                };
        }


        /// <summary>
        /// Index values are 1 to 5 and 7 to 9, with no entry at Index 6, and 9 is the "other" kind.
        /// A new list is built on every call.
        /// </summary>
        private List<CustomValueUserField> GetTransportKninds()
        {

            return new List<CustomValueUserField>() {

                    new CustomValueUserField
                    {
                        Index = 1,
                        Value = KsefTransportV2RodzajTransportu.Morski.GetDescription()
                    },
                    new CustomValueUserField
                    {
                        Index = 2,
                        Value = KsefTransportV2RodzajTransportu.Kolejowy.GetDescription()
                    },
                    new CustomValueUserField
                    {
                        Index = 3,
                        Value = KsefTransportV2RodzajTransportu.Drogowy.GetDescription()
                    },
                    new CustomValueUserField
                    {
                        Index = 4,
                        Value = KsefTransportV2RodzajTransportu.Powietrzny.GetDescription()
                    },
                    new CustomValueUserField
                    {
                        Index = 5,
                        Value = KsefTransportV2RodzajTransportu.Rurociagowy.GetDescription()
                    },
                    new CustomValueUserField
                    {
                        Index = 7,
                        Value = KsefTransportV2RodzajTransportu.Recznie.GetDescription()
                    },
                     new CustomValueUserField
                    {
                        Index = 8,
                        Value = KsefTransportV2RodzajTransportu.Konno.GetDescription()
                    },
                    new CustomValueUserField
                    {
                        Index = 9,
                        Value = KsefTransportV2RodzajTransportu.Inny.GetDescription()
                    },
                };
        }

        /// <summary>
        /// Supplies the transport kinds behind SelectedAdditionalField; the checks on Index 9 rely
        /// on this pairing.
        /// </summary>
        protected override List<CustomValueUserField> GetUserFields()
        {
            return GetTransportKninds();
        }

        /// <summary>
        /// Supplies the cargo kinds behind SelectedAdditionalField2; the checks on Index 21 rely on
        /// this pairing.
        /// </summary>
        protected override List<CustomValueUserField> GetUserFields2()
        {
            return GetCargosKinds();
        }
    }
}
