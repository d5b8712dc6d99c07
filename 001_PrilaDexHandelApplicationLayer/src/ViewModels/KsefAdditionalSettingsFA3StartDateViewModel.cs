/*
 * Settings panel for the date from which documents switch to the FA(3) structure and the newer
 * KSeF API, together with a selector stored as a short. Both the date and the selector read and
 * write the loaded AdditionalSetting record in place. After a cancel it raises notifications so
 * the view re-reads the reloaded values.
 */
using System;
using Prism.Commands;
using PrilaDex.Common.Application.AdapterClasses;
using PrilaDex.Common.Interfaces;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.ExportData;
using PrilaDex.Handel.Interfaces;
using PrilaDex.Handel.Interfaces.Repositories;
namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
    public class KsefAdditionalSettingsFA3StartDateViewModel : KsefAdditionalSettingsBaseViewModel
    {
        public KsefAdditionalSettingsFA3StartDateViewModel(IKsefAdditionalSettingsRepository ksefAdditionalSettingsRepository,
            IAdditionalFieldsRepository additionalFieldsRepository,
            IShowMessage showMessage
        ) : base(ksefAdditionalSettingsRepository, additionalFieldsRepository, showMessage)
        { }

        protected override KsefAdditionalSettingsEnum SettingType => KsefAdditionalSettingsEnum.KSEF_FA3_START_DATE;

        protected override Guid AdditionalFieldsClasificationGuid => Guid.Empty;
        protected override Guid AdditionalFieldsClasificationGuid2 => Guid.Empty;

        public override string MainDescription => "Data rozpoczęcia";
        public override string AdditionalDescription => "Przełącznik formatu struktury danych i API - od tej daty program współpracuje z KSeF 2.0. Opcja wpływa na format struktury danych oraz wersję API KSeF, z jaką współpracuje Symfonia. Przed podaną datą dokumenty wysyłane są zgodnie ze strukturą FA(2) do API 1.0, po tej dacie - zgodnie ze strukturą FA(3) do API 2.0. W przypadku korzystania z KSeF produkcyjnie należy tą datę pozostawić ustawioną na 01.02.2026.";

        /// <summary>
        /// The record keeps the selector as a short. It is cast through
        /// KsefAdditionalSettingsFA3StartDateEnum on every read and write.
        /// </summary>
        public override object SettingSelector
        {
            get => (KsefAdditionalSettingsFA3StartDateEnum)AdditionalSetting.SettingSelector;
            set
            {
                AdditionalSetting.SettingSelector = (short)(KsefAdditionalSettingsFA3StartDateEnum)value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// The date is nullable, so it can be left empty. The value goes straight into the record
        /// with no range check.
        /// </summary>
        public DateTime? FA3StartDate
        {
            get => AdditionalSetting.SettingDateTimeUserValue;
            set
            {
                AdditionalSetting.SettingDateTimeUserValue = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Typed wrapper over SettingSelector for enum-bound controls.
        /// </summary>
        public KsefAdditionalSettingsFA3StartDateEnum SettingSelectorEnum
        {
            get => (KsefAdditionalSettingsFA3StartDateEnum)SettingSelector;
            set => SettingSelector = value;
        }

        /// <summary>
        /// Saving is always allowed, even with an empty date.
        /// </summary>
        protected override bool CanSaveChanges()
        {
            return true;
        }

        protected override void CancelChanges()
        {
            base.CancelChanges();
            // Reloading replaces the record, but these properties only notify when assigned, so
            // the view is told to re-read all three.
            OnPropertyChanged(nameof(SettingSelector));
            OnPropertyChanged(nameof(SettingSelectorEnum));
            OnPropertyChanged(nameof(FA3StartDate));
        }
    }
}
