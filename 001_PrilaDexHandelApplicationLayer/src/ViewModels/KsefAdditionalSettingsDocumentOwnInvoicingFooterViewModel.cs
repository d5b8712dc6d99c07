/*
 * Edits the self-invoicing footer setting for KSeF. The selector stored in AdditionalSetting is
 * treated as a set of bit flags (document note, document description, a chosen document field and
 * user text), with Empty for none. Each bool property tests one bit and writes through UpdateFlag,
 * which sets or clears that bit and then announces every dependent property together.
 * CanSaveChanges gates saving, and GetSaveErrorMessage checks the same two conditions in the same
 * order, so the message matches the reason saving was refused.
 */
using PrilaDex.Common.Interfaces;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Consts;
using PrilaDex.Handel.Interfaces.Repositories;
using System;

namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
    public class KsefAdditionalSettingsDocumentOwnInvoicingFooterViewModel : KsefAdditionalSettingsBaseViewModel
    {
        public KsefAdditionalSettingsDocumentOwnInvoicingFooterViewModel(IKsefAdditionalSettingsRepository ksefAdditionalSettingsRepository, IAdditionalFieldsRepository additionalFieldsRepository, IShowMessage showMessage)
            : base(ksefAdditionalSettingsRepository, additionalFieldsRepository, showMessage)
        {
        }

        protected override KsefAdditionalSettingsEnum SettingType => KsefAdditionalSettingsEnum.DocumentOwnInvoicingFooter;

        protected override Guid AdditionalFieldsClasificationGuid => Clasifications.PurchaseDocumentsAdditionalFieldsClasificationGuid;

        protected override Guid AdditionalFieldsClasificationGuid2 => Guid.Empty;

        public override string MainDescription => "Stopka - samofakturowanie";

        public override string AdditionalDescription => "Do stopki faktury samofakturowania w KSeF nie jest domyślnie wysyłana żadna wartość. Opcja umożliwia wykorzystanie pola stopki dokumentu do umieszczania tam tekstów o znacznej długości (do 3500 znaków). Należy wskazać – która wartość jest pobierana i wstawiana do stopki podczas wysyłania dokumentu do KSeF – notatka dokumentu, opis dokumentu, stała treść, zawartość wskazanego aktywnego pola dokumentu. Możliwe jest również nie wysyłanie treści do stopki.";

        public override object SettingSelector
        {
            // Narrowing to byte keeps only the low eight bits of the stored short before the value
            // is read as flags.
            get => (KsefAdditionalSettingsDocumentOwnInvoicingFooterEnum)(byte)AdditionalSetting.SettingSelector;
            set
            {
                AdditionalSetting.SettingSelector = (short)(KsefAdditionalSettingsDocumentOwnInvoicingFooterEnum)value;
                // Replacing the whole selector can flip every flag, so all flag properties are
                // announced, not just this one.
                NotifyOnPropertyChangedForAllFlags();
            }
        }

        /// <summary>
        /// Raises change notifications for every property derived from the selector, including
        /// IsEmpty and the two enablement properties that mirror flags.
        /// </summary>
        private void NotifyOnPropertyChangedForAllFlags()
        {
            OnPropertyChanged(nameof(IsEmpty));
            OnPropertyChanged(nameof(SettingSelector));
            OnPropertyChanged(nameof(IsDocumentNote));
            OnPropertyChanged(nameof(IsDocumentDescription));
            OnPropertyChanged(nameof(IsSelectedDocumentField));
            OnPropertyChanged(nameof(SelectedAdditionalField));
            OnPropertyChanged(nameof(IsUserText));
            OnPropertyChanged(nameof(IsAdditionalFieldsEnabled));
            OnPropertyChanged(nameof(IsUserTextEnabled));
        }

        private void UpdateFlag(KsefAdditionalSettingsDocumentOwnInvoicingFooterEnum flag, bool value)
        {
            // Reads the stored flags fresh before combining. For example, with only DocumentNote
            // set, setting UserText to true yields DocumentNote | UserText, and setting
            // DocumentNote to false then leaves only UserText.
            var current = (KsefAdditionalSettingsDocumentOwnInvoicingFooterEnum)(byte)AdditionalSetting.SettingSelector;
            if (value)
                current |= flag;
            else
                current &= ~flag;
            AdditionalSetting.SettingSelector = (short)current;
            NotifyOnPropertyChangedForAllFlags();
        }

        public bool IsDocumentNote
        {
            get => ((byte)SettingSelector & (byte)KsefAdditionalSettingsDocumentOwnInvoicingFooterEnum.DocumentNote) == (byte)KsefAdditionalSettingsDocumentOwnInvoicingFooterEnum.DocumentNote;
            set => UpdateFlag(KsefAdditionalSettingsDocumentOwnInvoicingFooterEnum.DocumentNote, value);
        }

        public bool IsDocumentDescription
        {
            get => ((byte)SettingSelector & (byte)KsefAdditionalSettingsDocumentOwnInvoicingFooterEnum.DocumentDescription) == (byte)KsefAdditionalSettingsDocumentOwnInvoicingFooterEnum.DocumentDescription;
            set => UpdateFlag(KsefAdditionalSettingsDocumentOwnInvoicingFooterEnum.DocumentDescription, value);
        }

        public bool IsSelectedDocumentField
        {
            get => ((byte)SettingSelector & (byte)KsefAdditionalSettingsDocumentOwnInvoicingFooterEnum.SelectedDocumentField) == (byte)KsefAdditionalSettingsDocumentOwnInvoicingFooterEnum.SelectedDocumentField;
            set => UpdateFlag(KsefAdditionalSettingsDocumentOwnInvoicingFooterEnum.SelectedDocumentField, value);
        }

        public bool IsUserText
        {
            get => ((byte)SettingSelector & (byte)KsefAdditionalSettingsDocumentOwnInvoicingFooterEnum.UserText) == (byte)KsefAdditionalSettingsDocumentOwnInvoicingFooterEnum.UserText;
            set => UpdateFlag(KsefAdditionalSettingsDocumentOwnInvoicingFooterEnum.UserText, value);
        }

        public bool IsEmpty
        {
            // True only when the low byte equals Empty exactly, not merely when Empty's bits are
            // present.
            get => (byte)SettingSelector == (byte)KsefAdditionalSettingsDocumentOwnInvoicingFooterEnum.Empty;
            set
            {
                // Setting true replaces all flags with Empty. Setting false changes nothing and
                // only re-announces the properties, since no flag is named to replace it.
                if (value)
                    SettingSelector = (byte)KsefAdditionalSettingsDocumentOwnInvoicingFooterEnum.Empty;
                NotifyOnPropertyChangedForAllFlags();
            }
        }

        /// <summary>
        /// Mirrors IsSelectedDocumentField under its own name and is refreshed through
        /// NotifyOnPropertyChangedForAllFlags whenever that flag changes.
        /// </summary>
        public bool IsAdditionalFieldsEnabled => IsSelectedDocumentField;

        public bool IsUserTextEnabled => IsUserText;

        protected override bool CanSaveChanges()
        {
            if (IsSetMoreThantThreeFlags())
                return false;
            if (IsAdditionalFieldNotSet())
                return false;

            return true;
        }

        /// <summary>
        /// Choosing the document-field flag requires SelectedAdditionalField to be set; without the
        /// flag, a null field is accepted.
        /// </summary>
        private bool IsAdditionalFieldNotSet() => SelectedAdditionalField == null && IsSelectedDocumentField;

        private bool IsSetMoreThantThreeFlags()
        {
            int count = 0;
            if (IsDocumentNote) count++;
            if (IsDocumentDescription) count++;
            if (IsSelectedDocumentField) count++;
            if (IsUserText) count++;

            // With four flags counted, more than three means all four are set; any three or fewer
            // pass.
            return count > 3;
        }

        protected override string GetSaveErrorMessage()
        {
            if (IsSetMoreThantThreeFlags())
                return "Dokument obsługuje tylko 3 stopki";
            if (IsAdditionalFieldNotSet())
                return "Proszę wybrać pole własne dokumentu.";

            return null;
        }

        protected override void CancelChanges()
        {
            base.CancelChanges();
            // Re-announces every flag after the base cancel so bound controls re-read the
            // selector.
            NotifyOnPropertyChangedForAllFlags();
        }
    }
}
