/*
 * Lets the user choose whether and how unique position identifiers (UU_ID and UU_IDZ) of sales
 * document items are sent to KSeF. The option is a short in the inherited AdditionalSetting,
 * exposed as object for the base class and as KsefAdditionalSettingsUniquePositionIdentifierEnum
 * for binding. No additional-field classification is used, and saving is never blocked.
 */
using PrilaDex.Common.Interfaces;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Repositories;
using System;

namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
    public class KsefAdditionalSettingsUniquePositionIdentifierViewModel: KsefAdditionalSettingsBaseViewModel
    {
        public KsefAdditionalSettingsUniquePositionIdentifierViewModel(
            IKsefAdditionalSettingsRepository ksefAdditionalSettingsRepository,
            IAdditionalFieldsRepository additionalFieldsRepository, IShowMessage showMessage) : base(ksefAdditionalSettingsRepository, additionalFieldsRepository, showMessage)
        {
        }

        #region Base

        protected override KsefAdditionalSettingsEnum SettingType
        {
            get { return KsefAdditionalSettingsEnum.UniquePositionIdentifier; }
        }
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
                return "Unikalny identyfikator pozycji";
            }
        }

        public override string AdditionalDescription
        {
            get
            {
                return 
                    @"Wykorzystanie pola UU_ID lub UU_IDZ jest dobrowolne i umożliwia nadawanie wierszom dokumentów sprzedaży unikalnych numerów, które mogą ułatwiać ich identyfikację. " + 
                    @"Pierwsza opcja umożliwia wyłączenie przekazywania do KSeF wartości w polach UU_ID (unikalnego identyfikatora pozycji faktury) oraz UU_IDZ (unikalnego identyfikatora pozycji zamówienia). " +
                    @"Druga oraz trzecia opcja włączają wysyłkę do KSeF UU_ID oraz UU_IDZ. " +
                    @"W przypadku korekt sprzedaży - w drugiej  opcji - unikalne identyfikatory wiersza będą inne w pozycji faktury pierwotnej niż w pozycjach faktury korygowanej, a w trzeciej opcji - unikalny identyfikator wiersza będzie ten sam w pozycji faktury pierwotnej jak i w pozycjach (przed korektą i po korekcie) faktury korygowanej.";
            }
        }

        /// <summary>
        /// Casts the stored short to the enum on read; on write the boxed value is unboxed to the
        /// enum and narrowed to short. Only SettingSelector itself is announced here.
        /// </summary>
        public override object SettingSelector
        {
            get
            {
                return (KsefAdditionalSettingsUniquePositionIdentifierEnum)AdditionalSetting.SettingSelector;
            }
            set
            {
                AdditionalSetting.SettingSelector = (short)(KsefAdditionalSettingsUniquePositionIdentifierEnum)value;
                OnPropertyChanged(nameof(SettingSelector));
            }
        }

        /// <summary>
        /// The setter goes through SettingSelector, so the value is stored and announced in one
        /// place.
        /// </summary>
        public KsefAdditionalSettingsUniquePositionIdentifierEnum SettingSelectorEnum
        {
            get { return (KsefAdditionalSettingsUniquePositionIdentifierEnum)SettingSelector; }
            set { SettingSelector = value; }
        }

        /// <summary>
        /// Always true, since every option is a complete choice with no field to select.
        /// </summary>
        protected override bool CanSaveChanges()
        {
            return true;
        }

        /// <summary>
        /// Announces both selector properties once the base cancel has run, because the
        /// SettingSelector setter does not raise the typed one.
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
