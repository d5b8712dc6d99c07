/*
 * Edits the KSeF bank-account setting: the user picks a source with the selector and, for the
 * invoice-own-fields or contractor-own-fields source, picks two additional fields from the
 * matching pool. The base class loads the setting record and the two sale-document field lists.
 * LoadAdditionalData, called from the base LoadData, loads the two contractor field lists and
 * matches both pairs of pickers against the same stored SettingUserValue and SettingUserValue2. It
 * then clears whichever pair the current selector does not use. The record keeps a single pair of
 * dimension IDs, so the contractor picks are copied into the base pair before the base save writes
 * it, and a successful save reloads the data so the pairs are split again.
 */
using System;
using System.Collections.Generic;
using PrilaDex.Common.Interfaces;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.DTO.AdditionalFields;
using PrilaDex.Handel.Interfaces.Repositories;

namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
    /// <summary>
    /// Adds a second pair of pickers (3 and 4) over contractor fields next to the base pair over
    /// sale-document fields.
    /// </summary>
    public class KsefAdditionalSettingsBankAccountViewModel : KsefAdditionalSettingsBaseViewModel
    {
        /// <summary>
        /// The list setters raise no change notification, so RefreshSelectedFieldsBindings
        /// announces the lists after loading.
        /// </summary>
        private List<AdditionalField> _additionalFields3;
        private AdditionalField _selectedAdditionalField3;
        private List<AdditionalField> _additionalFields4;
        private AdditionalField _selectedAdditionalField4;

        public KsefAdditionalSettingsBankAccountViewModel(IKsefAdditionalSettingsRepository ksefAdditionalSettingsRepository, IAdditionalFieldsRepository additionalFieldsRepository, IShowMessage showMessage)
            : base(ksefAdditionalSettingsRepository, additionalFieldsRepository, showMessage)
        {
        }

        protected override KsefAdditionalSettingsEnum SettingType => KsefAdditionalSettingsEnum.BankAccount;

        /// <summary>
        /// Both base pickers draw from the same sale-document classification, so AdditionalFields
        /// and AdditionalFields2 hold the same set of fields and only the chosen entries differ.
        /// </summary>
        protected override Guid AdditionalFieldsClasificationGuid => Handel.Interfaces.Consts.Clasifications.SaleDocumentsAdditionalFieldsClasificationGuid;
        protected override Guid AdditionalFieldsClasificationGuid2 => Handel.Interfaces.Consts.Clasifications.SaleDocumentsAdditionalFieldsClasificationGuid;
        /// <summary>
        /// These are not base overrides; only LoadAdditionalData here reads them, and both point at
        /// the contractor classification, mirroring the base pair.
        /// </summary>
        protected Guid AdditionalFieldsClasificationGuid3 => Handel.Interfaces.Consts.Clasifications.ContractorsAdditonalFieldsClasificationGuid;
        protected Guid AdditionalFieldsClasificationGuid4 => Handel.Interfaces.Consts.Clasifications.ContractorsAdditonalFieldsClasificationGuid;

        public override string MainDescription => "Rachunek bankowy";
        public override string AdditionalDescription => "Funkcja umożliwia wybór źródła danych rachunku bankowego, który ma zostać użyty na fakturze KSeF w sekcji „Rachunek Bankowy”. Użytkownik może zdecydować, aby rachunek był pobierany z danych firmy (np. główny rachunek bankowy widniejący w rejestrze pieniężnym typu „Bank”). Możliwe jest również pobieranie rachunku z pola własnego faktury lub pola własnego kontrahenta, w których można przechowywać indywidualny numer rachunku do wpłat Klienta — np. numer przypisany w systemie SIMP. Numer rachunku może także zostać pobrany ze standardowego rachunku bankowego kontrahenta, oznaczonego jako „Wysyłaj do KSeF”. Nazwa banku pobierana jest zgodnie z wybraną opcją - z nazwy banku wskazanego w Rejestrze na fakturze, ze wskazanego pola własnego dokumentu bądź pola własnego kontrahenta lub z oznaczonego jako „Wysyłaj do KSeF” rachunku bankowego kontrahenta.";

        public override object SettingSelector
        {
            // The record stores the choice as a short; the getter returns it as the bank-account
            // enum, boxed.
            get => (KsefAdditionalSettingsBankAccountsEnum)AdditionalSetting.SettingSelector;
            set
            {
                // The incoming object is unboxed as the bank-account enum and then narrowed to
                // short, so it has to carry that enum. The enabled flags are announced again
                // because they read the same stored value.
                AdditionalSetting.SettingSelector = (short)(KsefAdditionalSettingsBankAccountsEnum)value;
                OnPropertyChanged(nameof(SettingSelector));
                OnPropertyChanged(nameof(IsAdditionalFieldsEnabled));
                OnPropertyChanged(nameof(IsAdditionalFields2Enabled));
            }
        }

        public List<AdditionalField> AdditionalFields3 { get => _additionalFields3; set => _additionalFields3 = value; }
        public AdditionalField SelectedAdditionalField3
        {
            get => _selectedAdditionalField3;
            set
            {
                // Same rule as the base pickers: the blank placeholder (DimensionId 0) becomes
                // null, so choosing it counts as no selection for CanSaveChanges.
                _selectedAdditionalField3 = value?.DimensionId != 0 ? value : null;
                OnPropertyChanged();
            }
        }

        public List<AdditionalField> AdditionalFields4 { get => _additionalFields4; set => _additionalFields4 = value; }
        public AdditionalField SelectedAdditionalField4
        {
            get => _selectedAdditionalField4;
            set
            {
                _selectedAdditionalField4 = value?.DimensionId != 0 ? value : null;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The setter boxes the enum and goes through SettingSelector, which stores the value and
        /// raises the notifications.
        /// </summary>
        public KsefAdditionalSettingsBankAccountsEnum SettingSelectorEnum
        {
            get => (KsefAdditionalSettingsBankAccountsEnum)SettingSelector;
            set => SettingSelector = value;
        }

        /// <summary>
        /// These flags decide which picker pair is enabled. ManageSelectedFields and
        /// ExecuteBeforeSaveData also branch on them.
        /// </summary>
        public bool IsAdditionalFieldsEnabled => AdditionalSetting.SettingSelector == (short)KsefAdditionalSettingsBankAccountsEnum.InvoiceOwnFields;
        public bool IsAdditionalFields2Enabled => AdditionalSetting.SettingSelector == (short)KsefAdditionalSettingsBankAccountsEnum.ContractorOwnFields;

        /// <summary>
        /// Returns true whenever another source is selected, so it blocks only when invoice own
        /// fields are chosen and either base pick is missing.
        /// </summary>
        protected bool IsInvoiceOwnFieldsNotEmpty()
        {
            return (KsefAdditionalSettingsBankAccountsEnum)SettingSelector != KsefAdditionalSettingsBankAccountsEnum.InvoiceOwnFields || (SelectedAdditionalField != null && SelectedAdditionalField2 != null);
        }

        /// <summary>
        /// Returns true for any other source; for contractor own fields both contractor picks must
        /// be set.
        /// </summary>
        protected bool IsContractorOwnFieldsNotEmpty()
        {
            return (KsefAdditionalSettingsBankAccountsEnum)SettingSelector != KsefAdditionalSettingsBankAccountsEnum.ContractorOwnFields || (SelectedAdditionalField3 != null && SelectedAdditionalField4 != null);
        }

        /// <summary>
        /// Any source other than the two own-field options needs no picks. For example, with
        /// ContractorOwnFields selected and SelectedAdditionalField4 null, the result is false, and
        /// the base save shows GetSaveErrorMessage instead of updating.
        /// </summary>
        protected override bool CanSaveChanges()
        {
            if ((KsefAdditionalSettingsBankAccountsEnum)SettingSelector == KsefAdditionalSettingsBankAccountsEnum.InvoiceOwnFields)
            {
                return IsInvoiceOwnFieldsNotEmpty();
            }

            if ((KsefAdditionalSettingsBankAccountsEnum)SettingSelector == KsefAdditionalSettingsBankAccountsEnum.ContractorOwnFields)
            {
                return IsContractorOwnFieldsNotEmpty();
            }

            return true;
        }

        /// <summary>
        /// The base save writes only SelectedAdditionalField and SelectedAdditionalField2, so for
        /// the contractor source the contractor picks are copied over them first. For example,
        /// contractor picks with IDs 7 and 9 are stored as 7 and 9, replacing any sale-document
        /// picks. CanSaveChanges has already required both to be non-null by this point.
        /// </summary>
        protected override void ExecuteBeforeSaveData()
        {
            if (IsAdditionalFields2Enabled)
            {
                if (SelectedAdditionalField3 != null)
                {
                    SelectedAdditionalField = SelectedAdditionalField3;
                }
                if (SelectedAdditionalField4 != null)
                {
                    SelectedAdditionalField2 = SelectedAdditionalField4;
                }
            }
        }

        protected override void SaveChanges()
        {
            // The check is taken before the base call because the base save does not report
            // whether it updated the record; the same check decides whether a reload follows.
            var canSaveChanges = CanSaveChanges();

            base.SaveChanges();

            if (canSaveChanges)
            {
                // Reloading runs ManageSelectedFields again, so the stored IDs land in the pair
                // for the saved source and the other pair is cleared.
                this.LoadData(); // when data was saved in db load it once again from DB
            }
        }

        protected override string GetSaveErrorMessage()
        {
            // This is reached only when CanSaveChanges failed, which happens for the two own-field
            // sources, so the second branch stands for the contractor source.
            var message = SettingSelectorEnum == KsefAdditionalSettingsBankAccountsEnum.InvoiceOwnFields
                ? "pól własnych dokumentu"
                : "pól własnych kontrahenta";

            return $"Proszę wybrać pola własne z {message}";
        }

        protected override void LoadAdditionalData()
        {
            // The record is fetched again after the base LoadData fetched it, so its setter
            // announces SettingSelector once more.
            AdditionalSetting = _ksefAdditionalSettingsRepository.GetBySettingType(SettingType);

            if (AdditionalFieldsClasificationGuid3 != Guid.Empty)
            {
                // Same steps as the base lists: a blank entry with DimensionId 0 goes in at index
                // 0, then the stored ID is matched. When that ID is null, the previous selection
                // is left as it was.
                this.AdditionalFields3 = _additionalFieldsRepository.GetFields(AdditionalFieldsClasificationGuid3, true);
                this.AdditionalFields3?.Insert(0, new TextField() { Label = "", DimensionId = 0 });
                if (this.AdditionalSetting?.SettingUserValue != null)
                {
                    // The contractor pickers match against the same stored values as the base
                    // pickers, because the record keeps one pair of IDs whatever the source. For
                    // example, stored ID 7 is looked up among both the sale-document and the
                    // contractor fields, and Find yields null where no field has that ID.
                    SelectedAdditionalField3 = this.AdditionalFields3.Find(x => x.DimensionId == AdditionalSetting.SettingUserValue);
                }
            }
            else
            {
                SelectedAdditionalField3 = null;
            }

            if (AdditionalFieldsClasificationGuid4 != Guid.Empty)
            {
                this.AdditionalFields4 = _additionalFieldsRepository.GetFields(AdditionalFieldsClasificationGuid4, true);
                this.AdditionalFields4?.Insert(0, new TextField() { Label = "", DimensionId = 0 });
                if (this.AdditionalSetting?.SettingUserValue2 != null)
                {
                    SelectedAdditionalField4 = this.AdditionalFields4.Find(x => x.DimensionId == AdditionalSetting.SettingUserValue2);
                }
            }
            else
            {
                SelectedAdditionalField4 = null;
            }

            // This has to follow both lookups because it discards the pair that does not belong to
            // the current source. For example, stored ID 7 under ContractorOwnFields stays in
            // SelectedAdditionalField3 and is cleared from SelectedAdditionalField.
            ManageSelectedFields();
            // The list properties do not notify on set, and the picks changed after the base
            // notifications, so all eight properties are announced here.
            RefreshSelectedFieldsBindings();
        }

        /// <summary>
        /// For sources other than the two own-field options neither picker pair is enabled, so all
        /// four picks are cleared.
        /// </summary>
        private void ManageSelectedFields()
        {
            if (IsAdditionalFields2Enabled)
            {
                SelectedAdditionalField = null;
                SelectedAdditionalField2 = null;
            }
            else if (IsAdditionalFieldsEnabled)
            {
                SelectedAdditionalField3 = null;
                SelectedAdditionalField4 = null;
            }
            else
            {
                SelectedAdditionalField = null;
                SelectedAdditionalField2 = null;
                SelectedAdditionalField3 = null;
                SelectedAdditionalField4 = null;
            }
        }

        private void RefreshSelectedFieldsBindings()
        {
            OnPropertyChanged(nameof(AdditionalFields));
            OnPropertyChanged(nameof(AdditionalFields2));
            OnPropertyChanged(nameof(AdditionalFields3));
            OnPropertyChanged(nameof(AdditionalFields4));

            OnPropertyChanged(nameof(SelectedAdditionalField));
            OnPropertyChanged(nameof(SelectedAdditionalField2));
            OnPropertyChanged(nameof(SelectedAdditionalField3));
            OnPropertyChanged(nameof(SelectedAdditionalField4));
        }

        /// <summary>
        /// The base cancel sets a new record, but the AdditionalSetting setter announces only
        /// SettingSelector, so the enum view and the enabled flags, which read the same record, are
        /// raised here.
        /// </summary>
        protected override void CancelChanges()
        {
            base.CancelChanges();

            OnPropertyChanged(nameof(SettingSelector));
            OnPropertyChanged(nameof(SettingSelectorEnum));
            OnPropertyChanged(nameof(IsAdditionalFieldsEnabled));
            OnPropertyChanged(nameof(IsAdditionalFields2Enabled));
            RefreshSelectedFieldsBindings();
        }
    }
}
