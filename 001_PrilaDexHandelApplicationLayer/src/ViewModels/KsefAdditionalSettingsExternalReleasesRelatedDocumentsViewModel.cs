/*
 * Controls whether information about external releases (WZ documents) tied to an invoice is sent
 * to KSeF with a sales document, and lets the user pick the own field that supplies it. Two
 * classifications are given: sales documents for the first and inventory documents for the second.
 * The option stored in AdditionalSetting.SettingSelector decides which field choice is enabled and
 * which selection must exist before saving. SaveChanges checks that rule, delegates the save to
 * the base class and reloads data only when the rule held.
 */
using PrilaDex.Common.Interfaces;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Consts;
using PrilaDex.Handel.Interfaces.Repositories;
using System;

namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
    public class KsefAdditionalSettingsExternalReleasesRelatedDocumentsViewModel : KsefAdditionalSettingsBaseViewModel
    {
        public KsefAdditionalSettingsExternalReleasesRelatedDocumentsViewModel(
            IKsefAdditionalSettingsRepository ksefAdditionalSettingsRepository,
            IAdditionalFieldsRepository additionalFieldsRepository, IShowMessage showMessage) : base(ksefAdditionalSettingsRepository, additionalFieldsRepository, showMessage)
        {
        }

        #region Base

        protected override KsefAdditionalSettingsEnum SettingType
        {
            get { return KsefAdditionalSettingsEnum.ExternalReleasesRelatedDocuments; }
        }

        protected override Guid AdditionalFieldsClasificationGuid
        {
            get { return Clasifications.SaleDocumentsAdditionalFieldsClasificationGuid; }
        }

        protected override Guid AdditionalFieldsClasificationGuid2
        {
            // Unlike the other settings pages, both classifications are set here, so fields from
            // two kinds of documents are offered.
            get { return Clasifications.InventoryDocumentsAdditonalFieldsClasificationGuid; }
        }

        public override string MainDescription
        {
            get
            {
                return "Wydania Zewnętrzne";
            }
        }

        public override string AdditionalDescription
        {
            get
            {
                return 
                    "Opcje umożliwiają włączenie wysyłania wraz z dokumentem sprzedaży do KSeF informacji o Wydaniach Zewnętrznych powiązanych z fakturą lub pobieranych z pól własnych faktury albo dokumentów WZ. " +
                    "Użytkownik może zdecydować, czy te informacje mają być wysyłane do KSeF." + Environment.NewLine +
                    Environment.NewLine +
                    "Uwaga! Informacje o Wydaniach Zewnętrznych są dołączane podczas wysyłania z kartoteki wyłącznie, gdy faktura wysyłana do KSeF ma już powiązane dokumenty WZ.";
            }
        }

        /// <summary>
        /// Setting the selector also announces both enabled flags, because they are computed from
        /// the same stored short and would otherwise show the previous option's state.
        /// </summary>
        public override object SettingSelector
        {
            get
            {
                return (KsefAdditionalSettingsExternalReleasesRelatedDocumentsEnum)AdditionalSetting.SettingSelector;
            }
            set
            {
                AdditionalSetting.SettingSelector = (short)(KsefAdditionalSettingsExternalReleasesRelatedDocumentsEnum)value;
                OnPropertyChanged(nameof(SettingSelector));
                OnPropertyChanged(nameof(IsAdditionalFieldsEnabled));
                OnPropertyChanged(nameof(IsAdditionalFields2Enabled));
            }
        }

        public KsefAdditionalSettingsExternalReleasesRelatedDocumentsEnum SettingSelectorEnum
        {
            get { return (KsefAdditionalSettingsExternalReleasesRelatedDocumentsEnum)SettingSelector; }
            set { SettingSelector = value; }
        }

        /// <summary>
        /// True only for UserSelectedInvoiceItems; IsAdditionalFields2Enabled is the same test for
        /// UserSelectedInventoryItems, so at most one of the two is true at a time.
        /// </summary>
        public bool IsAdditionalFieldsEnabled
        {
            get { return AdditionalSetting.SettingSelector == (short)KsefAdditionalSettingsExternalReleasesRelatedDocumentsEnum.UserSelectedInvoiceItems; }
        }

        public bool IsAdditionalFields2Enabled
        {
            get { return AdditionalSetting.SettingSelector == (short)KsefAdditionalSettingsExternalReleasesRelatedDocumentsEnum.UserSelectedInventoryItems; }
        }

        /// <summary>
        /// True when a first field is selected or when the option does not need one; for example,
        /// with UserSelectedInventoryItems chosen it returns true even if SelectedAdditionalField
        /// is null.
        /// </summary>
        protected bool IsInvoiceOwnFieldsNotEmpty()
        {
            return (SelectedAdditionalField is object ||
                        SettingSelectorEnum != KsefAdditionalSettingsExternalReleasesRelatedDocumentsEnum.UserSelectedInvoiceItems);
        }

        protected bool IsExternalReleasesOwnFieldsNotEmpty()
        {
            return (SelectedAdditionalField2 is object ||
                        SettingSelectorEnum != KsefAdditionalSettingsExternalReleasesRelatedDocumentsEnum.UserSelectedInventoryItems);
        }

        /// <summary>
        /// Requires a selected field only for the two user-selected options. Trace:
        /// UserSelectedInvoiceItems with SelectedAdditionalField null gives false;
        /// UserSelectedInventoryItems with SelectedAdditionalField2 set gives true; any other
        /// option gives true without looking at the fields.
        /// </summary>
        protected override bool CanSaveChanges()
        {
            if (SettingSelectorEnum == KsefAdditionalSettingsExternalReleasesRelatedDocumentsEnum.UserSelectedInvoiceItems)
            {
                return IsInvoiceOwnFieldsNotEmpty();
            }

            return SettingSelectorEnum != KsefAdditionalSettingsExternalReleasesRelatedDocumentsEnum.UserSelectedInventoryItems ||
                IsExternalReleasesOwnFieldsNotEmpty();
        }

        protected override void SaveChanges()
        {
            // Validity is taken before the base save runs, and LoadData is called only when it
            // held, so a reload happens only after a save attempted with a valid selection.
            bool canSaveChanges = CanSaveChanges();
            base.SaveChanges();
            if (canSaveChanges)
            {
                base.LoadData();
            }
        }

        protected override string GetSaveErrorMessage()
        {
            // Names the invoice fields for UserSelectedInvoiceItems and the external-release
            // fields for every other option; only these two options can make CanSaveChanges return
            // false.
            string documentName = SettingSelectorEnum == KsefAdditionalSettingsExternalReleasesRelatedDocumentsEnum.UserSelectedInvoiceItems ? "faktury" : "Wydania Zewnętrznego";
            return $"Proszę wybrać pole własne z pól własnych {documentName}";
        }

        /// <summary>
        /// After the base cancel, every property computed from the stored selector is announced
        /// again, including both enabled flags.
        /// </summary>
        protected override void CancelChanges()
        {
            base.CancelChanges();
            OnPropertyChanged(nameof(SettingSelector));
            OnPropertyChanged(nameof(SettingSelectorEnum));
            OnPropertyChanged(nameof(IsAdditionalFieldsEnabled));
            OnPropertyChanged(nameof(IsAdditionalFields2Enabled));
        }

        #endregion Base
    }
}
