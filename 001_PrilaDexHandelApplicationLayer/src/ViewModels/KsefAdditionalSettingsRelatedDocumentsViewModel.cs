/*
 * View model for the KSeF related-documents setting on sale documents. It keeps its state in the
 * inherited AdditionalSetting record: the selector is held as a short, and the external-releases
 * flag is held in SettingBoolUserValue. Property setters raise change notifications for every
 * value derived from that record. The save check and cancel path keep the additional-field choice
 * consistent with the selector.
 */
using System;
using PrilaDex.Handel.BusinessLayer;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Consts;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Common.Interfaces;

namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
    public class KsefAdditionalSettingsRelatedDocumentsViewModel : KsefAdditionalSettingsBaseViewModel
    {
        public KsefAdditionalSettingsRelatedDocumentsViewModel(IKsefAdditionalSettingsRepository ksefAdditionalSettingsRepository,
            IAdditionalFieldsRepository additionalFieldsRepository,
            IShowMessage showMessage) : base(ksefAdditionalSettingsRepository, additionalFieldsRepository, showMessage)
        {
        }

        protected override KsefAdditionalSettingsEnum SettingType => KsefAdditionalSettingsEnum.RelatedDocumentsForSaleDocument;
        /// <summary>
        /// Both classification properties return the same sale-documents classification of
        /// additional fields.
        /// </summary>
        protected override Guid AdditionalFieldsClasificationGuid => Clasifications.SaleDocumentsAdditionalFieldsClasificationGuid;
        protected override Guid AdditionalFieldsClasificationGuid2 => Clasifications.SaleDocumentsAdditionalFieldsClasificationGuid;

        public override string MainDescription
        { 
            get    
            {
                return "Dokumenty powiązane";
            } 
        }

        public override string AdditionalDescription
        {
            get
            {
                return "Opcje umożliwiają włączenie wysyłania wraz z dokumentem sprzedaży do KSeF informacji o powiązanych z fakturą Wydaniach Zewnętrznych w sekcji 'Numery dokumentów magazynowych WZ' a także informacji o powiązanych z fakturą lub pobieranych z pól własnych dokumentu Zamówieniach Obcych w sekcji 'Zamówienia'. Użytkownik może zdecydować, czy te informacje mają być wysyłane do KSeF." + Environment.NewLine +
                    Environment.NewLine +
                    "Uwaga! Informacje o Wydaniach Zewnętrznych są dołączane podczas wysyłania z kartoteki, wyłącznie, gdy faktura wysyłana do KSeF ma już powiązane dokumenty WZ.";
            } 
        }

        /// <summary>
        /// The selector is stored as a short and returned as the enum boxed in an object; the
        /// setter expects a boxed KsefAdditionalSettingsRelatedDocumentsEnum.
        /// </summary>
        public override object SettingSelector 
        { 
            get => (KsefAdditionalSettingsRelatedDocumentsEnum)AdditionalSetting.SettingSelector;
            set 
            { 
                AdditionalSetting.SettingSelector = (short)(KsefAdditionalSettingsRelatedDocumentsEnum)value;
                
                OnPropertyChanged(nameof(SettingSelector));
                // IsAdditionalFieldsEnabled is computed from the stored selector, so it must be
                // re-notified whenever the selector changes.
                OnPropertyChanged(nameof(IsAdditionalFieldsEnabled));
            }
        }

        /// <summary>
        /// Typed wrapper for binding; setting it routes through SettingSelector, so the same store
        /// and notifications apply.
        /// </summary>
        public KsefAdditionalSettingsRelatedDocumentsEnum SettingSelectorEnum
        {
            get => (KsefAdditionalSettingsRelatedDocumentsEnum)SettingSelector;
            set => SettingSelector = value;
        }

        /// <summary>
        /// True only when the selector is the option that reads values from additional fields.
        /// </summary>
        public bool IsAdditionalFieldsEnabled => 
            AdditionalSetting.SettingSelector == (short)KsefAdditionalSettingsRelatedDocumentsEnum.ThisSettingWithAdditionalFieldValue;

        public bool IsExternalReleasesEnabled
        {
            get => AdditionalSetting.SettingBoolUserValue;
            set 
            { 
                AdditionalSetting.SettingBoolUserValue = value;
                OnPropertyChanged(nameof(IsExternalReleasesEnabled));
            }
        }

        /// <summary>
        /// For example, a selector of ThisSettingWithAdditionalFieldValue with both fields null
        /// returns false, the case GetSaveErrorMessage describes; any other selector returns true
        /// regardless of the fields.
        /// </summary>
        protected override bool CanSaveChanges()
        {
            return SelectedAdditionalField != null || SelectedAdditionalField2 != null ||
                SettingSelectorEnum != KsefAdditionalSettingsRelatedDocumentsEnum.ThisSettingWithAdditionalFieldValue;
        }

        protected override string GetSaveErrorMessage()
        {
            return "Proszę wybrać pole własne numeru zamówienia lub daty zamówienia.";
        }

        protected override void CancelChanges()
        {
            // The derived properties read AdditionalSetting directly, so each one is re-notified
            // after the base restores the record.
            base.CancelChanges();
            OnPropertyChanged(nameof(SettingSelector));
            OnPropertyChanged(nameof(SettingSelectorEnum));
            OnPropertyChanged(nameof(IsAdditionalFieldsEnabled));
            OnPropertyChanged(nameof(IsExternalReleasesEnabled));
        }
    }
}
