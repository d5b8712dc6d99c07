/*
 * Binds the sale-document footer setting for KSeF to a form by treating the stored SettingSelector
 * short as a set of bit flags, one per footer source: document note, document description, a
 * chosen document field and a fixed user text. Every flag setter goes through UpdateFlag, which
 * rewrites the stored value and then re-raises change notifications for all dependent properties,
 * so checkboxes and enabled states stay consistent. Saving is blocked by CanSaveChanges, and
 * GetSaveErrorMessage runs the same checks in the same order to produce the matching message.
 */
using System;
using PrilaDex.Common.Interfaces;
using PrilaDex.Handel.BusinessLayer.Consts;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Repositories;

namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
    public class KsefAdditionalSettingsDocumentFooterViewModel : KsefAdditionalSettingsBaseViewModel
    {
        public KsefAdditionalSettingsDocumentFooterViewModel(IKsefAdditionalSettingsRepository ksefAdditionalSettingsRepository, IAdditionalFieldsRepository additionalFieldsRepository, IShowMessage showMessage)
          : base(ksefAdditionalSettingsRepository, additionalFieldsRepository, showMessage)
        {
        }

        protected override KsefAdditionalSettingsEnum SettingType => KsefAdditionalSettingsEnum.SaleDocumentFooter;
        protected override Guid AdditionalFieldsClasificationGuid => PrilaDex.Handel.Interfaces.Consts.Clasifications.SaleDocumentsAdditionalFieldsClasificationGuid;
        protected override Guid AdditionalFieldsClasificationGuid2 => Guid.Empty;

        public override string MainDescription => "Stopka - sprzedaż";
        public override string AdditionalDescription
        {
            get => "Do stopki faktury w KSeF nie jest domyślnie wysyłana żadna wartość. " +
                   "Opcja umożliwia wykorzystanie pola stopki dokumentu do umieszczania tam tekstów " +
                   "o znacznej długości (do 3500 znaków). " +
                   "Należy wskazać – która wartość jest pobierana i wstawiana do stopki " +
                   "podczas wysyłania dokumentu do KSeF – notatka dokumentu, opis dokumentu, " +
                   "stała treść, zawartość wskazanego aktywnego pola dokumentu. " +
                   "Możliwe jest również nie wysyłanie treści do stopki.";

        }

        public override object SettingSelector
        {
            // The stored short is exposed as the footer enum. The setter accepts that enum boxed
            // as object.
            get => (KsefAdditionalSettingsSaleDocumentFooterEnum)AdditionalSetting.SettingSelector;
            set
            {
                AdditionalSetting.SettingSelector = (short)(KsefAdditionalSettingsSaleDocumentFooterEnum)value;
                NotifyOnPropertyChangedForAllFlags();
            }
        }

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

        /// <summary>
        /// Reads the current flags, sets the given bit (value true) or clears it (value false) and
        /// leaves the other bits as they are. Example: stored 0x05 with IsUserText set true gives
        /// 0x0D, and with IsDocumentNote set false gives 0x04.
        /// </summary>
        void UpdateFlag(KsefAdditionalSettingsSaleDocumentFooterEnum flag, bool value)
        {
            var current = (KsefAdditionalSettingsSaleDocumentFooterEnum)AdditionalSetting.SettingSelector;
            if (value)
            {
                current |= flag;
            }
            else
            {
                current &= ~flag;
            }

            AdditionalSetting.SettingSelector = (short)current;
            NotifyOnPropertyChangedForAllFlags();
        }

        public bool IsDocumentNote
        {
            // Each Is... getter tests a single bit of the selector: 0x01 note, 0x02 description,
            // 0x04 selected field, 0x08 user text.
            get => ((byte)SettingSelector & 0x01) == 0x01;
            set => UpdateFlag(KsefAdditionalSettingsSaleDocumentFooterEnum.IsDocumentNote, value);
        }
        public bool IsDocumentDescription
        {
            get => ((byte)SettingSelector & 0x02) == 0x02;
            set => UpdateFlag(KsefAdditionalSettingsSaleDocumentFooterEnum.IsDocumentDescription, value);
        }
        public bool IsSelectedDocumentField
        {
            get => ((byte)SettingSelector & 0x04) == 0x04;
            set => UpdateFlag(KsefAdditionalSettingsSaleDocumentFooterEnum.IsSelectedDocumentField, value);
        }
        public bool IsUserText
        {
            get => ((byte)SettingSelector & 0x08) == 0x08;
            set => UpdateFlag(KsefAdditionalSettingsSaleDocumentFooterEnum.IsUserText, value);
        }

        /// <summary>
        /// True only when no footer bit is set. Setting it true resets the selector to zero and so
        /// clears every flag; setting it false changes nothing and only re-raises notifications.
        /// </summary>
        public bool IsEmpty
        {
            get => (byte)SettingSelector == 0x00;
            set
            {
                if (value)
                {
                    SettingSelector = (byte)0x00;
                }

                NotifyOnPropertyChangedForAllFlags();
            }
        }

        /// <summary>
        /// The field picker and the text box are enabled only while their own flag is on. That is
        /// why NotifyOnPropertyChangedForAllFlags raises these two properties as well.
        /// </summary>
        public bool IsAdditionalFieldsEnabled => IsSelectedDocumentField;
        public bool IsUserTextEnabled => IsUserText;

        /// <summary>
        /// Rejects the save when all four flags are set, or when the document-field flag is on but
        /// no field is chosen. Example: note, description and user text counts 3 and passes; adding
        /// the selected field makes 4 and fails.
        /// </summary>
        protected override bool CanSaveChanges()
        {
            if (IsSetMoreThantThreeFlags())
            {
                return false;
            }
            if (IsAdditionalFieldNotSet())
            {
                return false;
            }
            return true;
        }

        private bool IsAdditionalFieldNotSet() => SelectedAdditionalField == null && IsSelectedDocumentField;

        private bool IsSetMoreThantThreeFlags()
        {
            var numberOfSelectedFlags = 0;
            if (IsDocumentNote)
            {
                numberOfSelectedFlags++;
            }
            if (IsDocumentDescription)
            {
                numberOfSelectedFlags++;
            }
            if (IsSelectedDocumentField)
            {
                numberOfSelectedFlags++;
            }
            if (IsUserText)
            {
                numberOfSelectedFlags++;
            }

            // Only four flags exist, so this is true only when every flag is set.
            return numberOfSelectedFlags > 3;
        }

        protected override string GetSaveErrorMessage()
        {
            if (IsSetMoreThantThreeFlags())
            {
                return "Dokument obsługuje tylko 3 stopki";
            }
            if (IsAdditionalFieldNotSet())
            {
                return "Proszę wybrać pole własne dokumentu.";
            }

            // A null result means neither check fails.
            return null;
        }

        protected override void CancelChanges()
        {
            base.CancelChanges();
            // After the base cancel, the flag-derived properties are re-announced so that bound
            // controls re-read the restored selector.
            NotifyOnPropertyChangedForAllFlags();
        }
    }
}
