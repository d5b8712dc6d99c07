/*
 * Edits the setting that chooses which name is reported for the third party. It is a single enum
 * value kept in AdditionalSetting.SettingSelector. SettingSelectorEnum gives bindings a typed view
 * of the same value, and it reads and writes through the SettingSelector property, which stores
 * the number as a short.
 */
using System;
using PrilaDex.Common.Interfaces;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Repositories;

namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
    public class KsefAdditionalSettingsContractorDepartmentNameForThirdPartyViewModel : KsefAdditionalSettingsBaseViewModel
    {
        public KsefAdditionalSettingsContractorDepartmentNameForThirdPartyViewModel(
                IKsefAdditionalSettingsRepository ksefAdditionalSettingsRepository,
                IAdditionalFieldsRepository additionalFieldsRepository,
                IShowMessage showMessage)
                : base(ksefAdditionalSettingsRepository, additionalFieldsRepository, showMessage)
        {
        }

        protected override KsefAdditionalSettingsEnum SettingType => KsefAdditionalSettingsEnum.ContractorDepartmentNameForThirdParty;
        /// <summary>
        /// This setting returns Guid.Empty for both classification GUIDs the base class asks for.
        /// </summary>
        protected override Guid AdditionalFieldsClasificationGuid => Guid.Empty;
        protected override Guid AdditionalFieldsClasificationGuid2 => Guid.Empty;
        public override string MainDescription => "Nazwa oddziału";
        public override string AdditionalDescription => "Opcja umożliwia wybranie, czy w kolumnie ‘Nazwa’ Podmiotu powiązanego (Podmiotu3) ma być przekazywana do KSeF nazwa Oddziału (domyślnie), czy nazwa Kontrahenta.";

        /// <summary>
        /// Exposes the stored number as the enum. The setter's cast expects a boxed value of that
        /// enum, and it raises a notification only for SettingSelector itself.
        /// </summary>
        public override object SettingSelector
        {
            get => (KsefAdditionalSettingsContractorDepartmentNameForThirdPartyEnum)AdditionalSetting.SettingSelector;
            set
            {
                AdditionalSetting.SettingSelector = (short)(KsefAdditionalSettingsContractorDepartmentNameForThirdPartyEnum)value;
                OnPropertyChanged(nameof(SettingSelector));
            }
        }
        /// <summary>
        /// Typed view used for binding. Its setter boxes the enum and passes it to SettingSelector,
        /// so the value is stored in one place only.
        /// </summary>
        public KsefAdditionalSettingsContractorDepartmentNameForThirdPartyEnum SettingSelectorEnum
        {
            get => (KsefAdditionalSettingsContractorDepartmentNameForThirdPartyEnum)SettingSelector;
            set => SettingSelector = value;
        }

        /// <summary>
        /// Saving is allowed for every enum value.
        /// </summary>
        protected override bool CanSaveChanges()
        {
            return true;
        }

        /// <summary>
        /// After the base class handles the cancel, both the untyped and the typed selector are
        /// re-announced so bound controls reread the stored value.
        /// </summary>
        protected override void CancelChanges()
        {
            base.CancelChanges();
            OnPropertyChanged(nameof(SettingSelector));
            OnPropertyChanged(nameof(SettingSelectorEnum));
        }
    }
}
