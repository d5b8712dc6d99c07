/*
 * Edits the correction-row ordering setting as an on/off switch kept in
 * AdditionalSetting.SettingSelector. It reads any nonzero stored value as true and writes only 1
 * or 0. This view model does not override CanSaveChanges, so saving follows the base class's rule.
 */
using System;
using PrilaDex.Common.Interfaces;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Repositories;

namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
    public class KsefAdditionalSettingsCorrectionRowsOrderingViewModel : KsefAdditionalSettingsBaseViewModel
    {
        public KsefAdditionalSettingsCorrectionRowsOrderingViewModel(
                IKsefAdditionalSettingsRepository ksefAdditionalSettingsRepository,
                IAdditionalFieldsRepository additionalFieldsRepository,
                IShowMessage showMessage)
                : base(ksefAdditionalSettingsRepository, additionalFieldsRepository, showMessage)
        {
        }

        protected override KsefAdditionalSettingsEnum SettingType => KsefAdditionalSettingsEnum.CorrectionRowsOrdering;
        protected override Guid AdditionalFieldsClasificationGuid => Guid.Empty;
        protected override Guid AdditionalFieldsClasificationGuid2 => Guid.Empty;
        public override string MainDescription => "Numeracja wierszy korekt";
        public override string AdditionalDescription => "Ustawienie pozwala wybrać sposób, w jaki numerowane (Lp.) będą wiersze faktur korygujących podczas wysyłki do KSeF (w polu 'NrWierszaFa'). Domyślnie pozycja w korekcie numerowana jest niezależnie od numeru korygowanego wiersza w fakturze korygowanej. Możliwa jest jednak zmiana tego ustawienia, dzięki czemu numer wiersza będzie dziedziczony z faktury korygowanej - będzie wskazywać, która pozycja (Lp.) jest korygowana. Uwaga! Ustawienie nie ma wpływu na numerację wierszy w korektach zbiorczych, w których zawsze wysyłane są kolejne, niezależne od faktur korygowanych numery wierszy.";

        /// <summary>
        /// The getter boxes a bool: a stored 0 reads as false, and 1 or any other nonzero value,
        /// for example 2, reads as true. The setter unboxes to bool, so any other type throws
        /// InvalidCastException. It stores true as 1 and false as 0.
        /// </summary>
        public override object SettingSelector
        {
            get => AdditionalSetting.SettingSelector != 0;
            set
            {
                AdditionalSetting.SettingSelector = (short)((bool)value ? 1 : 0);
                NotifyOnPropertyChangedForAllFlags();
            }
        }

        /// <summary>
        /// Only SettingSelector depends on the stored value here, so it is the one property raised.
        /// </summary>
        private void NotifyOnPropertyChangedForAllFlags()
        {
            OnPropertyChanged(nameof(SettingSelector));
        }

        /// <summary>
        /// After the base class handles the cancel, the selector is re-announced so the bound
        /// switch reflects the value then stored.
        /// </summary>
        protected override void CancelChanges()
        {
            base.CancelChanges();
            NotifyOnPropertyChangedForAllFlags();
        }
    }
}
