/*
 * Edits the KSeF setting that decides whether foreign-order references go out with a sale invoice
 * and where they are read from. SettingSelector holds a single mode value compared by equality; it
 * is not a flag set. In FromInvoiceOwnFields mode the base class's sale-document fields
 * (SelectedAdditionalField/2) are used, and in FromForeginOrdersOwnFields mode this class's
 * foreign-order fields (SelectedAdditionalField3/4) are used. LoadAdditionalData fills lists 3 and
 * 4, matches the stored SettingUserValue/SettingUserValue2 against them, then clears whichever
 * pair the current mode does not use. Before saving, ExecuteBeforeSaveData copies fields 3/4 into
 * fields 1/2, so both modes end up in the same pair of selected fields.
 */
using System;
using System.Collections.Generic;
using PrilaDex.Common.Interfaces;
using PrilaDex.Handel.BusinessLayer.Consts;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.DTO.AdditionalFields;
using PrilaDex.Handel.Interfaces.Repositories;

namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
    public class KsefAdditionalSettingsForeginOrdersRelatedDocumentsViewModel : KsefAdditionalSettingsBaseViewModel
    {
        /// <summary>
        /// Lists and selections for the foreign-order pair. They mirror the base class's
        /// AdditionalFields/AdditionalFields2 pair.
        /// </summary>
        private List<AdditionalField> _additionalFields3;
        private AdditionalField _selectedAdditionalField3;
        private List<AdditionalField> _additionalFields4;
        private AdditionalField _selectedAdditionalField4;

        public KsefAdditionalSettingsForeginOrdersRelatedDocumentsViewModel(IKsefAdditionalSettingsRepository ksefAdditionalSettingsRepository,
            IAdditionalFieldsRepository additionalFieldsRepository, IShowMessage showMessage) : base(
            ksefAdditionalSettingsRepository, additionalFieldsRepository, showMessage)
        {
        }

        protected override KsefAdditionalSettingsEnum SettingType =>
            KsefAdditionalSettingsEnum.InvoiceRelatedDocuments;

        protected override Guid AdditionalFieldsClasificationGuid =>
            PrilaDex.Handel.Interfaces.Consts.Clasifications.SaleDocumentsAdditionalFieldsClasificationGuid;

        protected override Guid AdditionalFieldsClasificationGuid2 =>
            PrilaDex.Handel.Interfaces.Consts.Clasifications.SaleDocumentsAdditionalFieldsClasificationGuid;

        protected Guid AdditionalFieldsClasificationGuid3 =>
            PrilaDex.Handel.Interfaces.Consts.Clasifications.ForeignOrdersAdditionalFieldsClasificationGuid;

        protected Guid AdditionalFieldsClasificationGuid4 =>
            PrilaDex.Handel.Interfaces.Consts.Clasifications.ForeignOrdersAdditionalFieldsClasificationGuid;

        public override string MainDescription => "Zamówienia Obce";

        public override string AdditionalDescription =>
            "Opcje umożliwiają włączenie wysyłania wraz z dokumentem sprzedaży do KSeF " +
            "informacji o Zamówieniach Obcych powiązanych z fakturą " +
            "lub pobieranych z pól własnych faktury albo zamówienia. " +
            "Użytkownik może zdecydować, czy te informacje mają być wysyłane do KSeF.";

        public override object SettingSelector
        {
            get => (KsefAdditionalSettingsForeginOrdersRelatedDocumentsEnum)AdditionalSetting.SettingSelector;
            // Besides the selector itself, only the two enabled flags are re-announced, because
            // both depend directly on the mode.
            set
            {
                AdditionalSetting.SettingSelector = (short)(KsefAdditionalSettingsForeginOrdersRelatedDocumentsEnum)value;
                OnPropertyChanged(nameof(SettingSelector));
                OnPropertyChanged(nameof(IsAdditionalFieldsEnabled));
                OnPropertyChanged(nameof(IsAdditionalFields2Enabled));
            }
        }

        public List<AdditionalField> AdditionalFields3
        {
            get => _additionalFields3;
            // No change notification is raised here. RefreshSelectedFieldsBindings raises it after
            // loading.
            set => _additionalFields3 = value;
        }

        public AdditionalField SelectedAdditionalField3
        {
            get => _selectedAdditionalField3;
            set
            {
                // The blank placeholder entry (DimensionId 0) is stored as null, so choosing it
                // counts as no selection for the save checks.
                _selectedAdditionalField3 = value?.DimensionId == 0 ? null : value;
                OnPropertyChanged(nameof(SelectedAdditionalField3));
            }
        }

        public List<AdditionalField> AdditionalFields4
        {
            get => _additionalFields4;
            set => _additionalFields4 = value;
        }

        public AdditionalField SelectedAdditionalField4
        {
            get => _selectedAdditionalField4;
            set
            {
                _selectedAdditionalField4 = value?.DimensionId == 0 ? null : value;
                OnPropertyChanged(nameof(SelectedAdditionalField4));
            }
        }

        public KsefAdditionalSettingsForeginOrdersRelatedDocumentsEnum SettingSelectorEnum
        {
            get => (KsefAdditionalSettingsForeginOrdersRelatedDocumentsEnum)SettingSelector;
            set => SettingSelector = value;
        }

        /// <summary>
        /// The invoice pickers are enabled only in FromInvoiceOwnFields mode, and the order pickers
        /// only in FromForeginOrdersOwnFields mode.
        /// </summary>
        public bool IsAdditionalFieldsEnabled => AdditionalSetting.SettingSelector == (short)KsefAdditionalSettingsForeginOrdersRelatedDocumentsEnum.FromInvoiceOwnFields;
        public bool IsAdditionalFields2Enabled => AdditionalSetting.SettingSelector == (short)KsefAdditionalSettingsForeginOrdersRelatedDocumentsEnum.FromForeginOrdersOwnFields;

        /// <summary>
        /// True when at least one of the pair is chosen, or when the current mode does not use this
        /// pair at all.
        /// </summary>
        protected bool IsInvoiceOwnFieldsNotEmpty() =>
            SelectedAdditionalField != null || SelectedAdditionalField2 != null ||
            (KsefAdditionalSettingsForeginOrdersRelatedDocumentsEnum)SettingSelector != KsefAdditionalSettingsForeginOrdersRelatedDocumentsEnum.FromInvoiceOwnFields;

        protected bool IsForeginOrderOwnFieldsNotEmpty() =>
            SelectedAdditionalField3 != null || SelectedAdditionalField4 != null ||
            (KsefAdditionalSettingsForeginOrdersRelatedDocumentsEnum)SettingSelector != KsefAdditionalSettingsForeginOrdersRelatedDocumentsEnum.FromForeginOrdersOwnFields;

        /// <summary>
        /// Only the two field-based modes need a field. Example: FromInvoiceOwnFields with fields 1
        /// and 2 both null fails; FromForeginOrdersOwnFields with only field 4 chosen passes; any
        /// other mode always passes.
        /// </summary>
        protected override bool CanSaveChanges()
        {
            if ((KsefAdditionalSettingsForeginOrdersRelatedDocumentsEnum)SettingSelector == KsefAdditionalSettingsForeginOrdersRelatedDocumentsEnum.FromInvoiceOwnFields)
            {
                return IsInvoiceOwnFieldsNotEmpty();
            }

            return (KsefAdditionalSettingsForeginOrdersRelatedDocumentsEnum)SettingSelector != KsefAdditionalSettingsForeginOrdersRelatedDocumentsEnum.FromForeginOrdersOwnFields ||
                   IsForeginOrderOwnFieldsNotEmpty();
        }

        /// <summary>
        /// In foreign-order mode, each non-null order field overwrites the matching invoice-side
        /// field. A null order field leaves the invoice-side field untouched.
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
            // Validity is captured before base.SaveChanges runs, so the reload below follows the
            // state that was actually validated.
            bool canSaveChanges = CanSaveChanges();

            base.SaveChanges();

            if (canSaveChanges)
            {
                // Refresh data for IsEnabled properties
                LoadData();
            }
        }

        protected override string GetSaveErrorMessage()
        {
            // The invoice text is picked only in FromInvoiceOwnFields mode. Every other mode,
            // including those that never fail, gets the order text.
            string fromSelectedField = SettingSelectorEnum == KsefAdditionalSettingsForeginOrdersRelatedDocumentsEnum.FromInvoiceOwnFields
                ? "pól własnych numeru i daty z faktury"
                : "pól własnych numeru i daty z zamówienia";
            return $"Proszę wybrać pole własne z {fromSelectedField}";
        }


        protected override void LoadAdditionalData()
        {
            // The setting is read first, because the stored field ids used for matching below come
            // from it.
            AdditionalSetting = _ksefAdditionalSettingsRepository.GetBySettingType(SettingType);

            if (AdditionalFieldsClasificationGuid3 != Guid.Empty)
            {
                AdditionalFields3 = _additionalFieldsRepository.GetFields(
                    AdditionalFieldsClasificationGuid3);
                // A blank entry with DimensionId 0 goes first in the list. The selection setter
                // maps it to null, so it acts as a no-selection choice.
                AdditionalFields3?.Insert(0, new TextField { Label = "", DimensionId = 0 });
                if (AdditionalSetting?.SettingUserValue != null)
                {
                    // Find yields null when the stored id is not in this list, which leaves the
                    // picker empty.
                    SelectedAdditionalField3 =
                        AdditionalFields3.Find(x => x.DimensionId == AdditionalSetting.SettingUserValue);
                }
            }

            if (AdditionalFieldsClasificationGuid4 != Guid.Empty)
            {
                AdditionalFields4 = _additionalFieldsRepository.GetFields(
                    AdditionalFieldsClasificationGuid4);
                AdditionalFields4?.Insert(0, new TextField { Label = "", DimensionId = 0 });
                if (AdditionalSetting?.SettingUserValue2 != null)
                {
                    SelectedAdditionalField4 =
                        AdditionalFields4.Find(x => x.DimensionId == AdditionalSetting.SettingUserValue2);
                }
            }

            // Both field pairs are matched against the same stored ids, so the pair that does not
            // belong to the current mode is cleared here.
            ManageSelectedFields();
            RefreshSelectedFieldsBindings();
        }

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

        /// <summary>
        /// The list setters raise no notifications, so all lists and selections are announced
        /// together after loading or cancelling.
        /// </summary>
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
        /// The base cancel is followed by re-announcing the mode, the enabled flags and every list
        /// and selection, so the form shows the restored values.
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
