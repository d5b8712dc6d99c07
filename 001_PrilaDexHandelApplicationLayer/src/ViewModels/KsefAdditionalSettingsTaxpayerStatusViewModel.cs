/*
 * Edits the KSeF taxpayer status setting through a fixed list of status rows. Each row pairs an
 * integer key with a display name and exposes the key cast to
 * KsefAdditionalSettingsTaxpayerStatusEnum. The constructor builds the list and selects the row
 * matching the value stored in AdditionalSetting. Choosing a row writes its value back into that
 * stored selector through SettingSelectorEnum. Cancelling rebuilds the list and reselects, so the
 * selection follows whatever value AdditionalSetting holds after the base cancel.
 */
using PrilaDex.Common.Interfaces;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
    public class KsefAdditionalSettingsTaxpayerStatusViewModel : KsefAdditionalSettingsBaseViewModel
    {
        private TaxpayerStatusItemRow _selectedTaxpayerStatus;
        private KsefAdditionalSetting _selectedAdditionalFieldSetting;
        private List<TaxpayerStatusItemRow> _taxpayerStatusList;

        public KsefAdditionalSettingsTaxpayerStatusViewModel(IKsefAdditionalSettingsRepository ksefAdditionalSettingsRepository, IAdditionalFieldsRepository additionalFieldsRepository, IShowMessage showMessage)
            : base(ksefAdditionalSettingsRepository, additionalFieldsRepository, showMessage)
        {
            // InitTaxpayerStatusList reads SettingSelectorEnum, so AdditionalSetting must already
            // be available when this constructor body runs.
            InitTaxpayerStatusList();
        }

        protected override KsefAdditionalSettingsEnum SettingType => KsefAdditionalSettingsEnum.TaxpayerStatus;

        protected override Guid AdditionalFieldsClasificationGuid => Guid.Empty;

        protected override Guid AdditionalFieldsClasificationGuid2 => Guid.Empty;

        public override string MainDescription => "Status podatnika";

        public override string AdditionalDescription =>
            "Struktura dokumentu XML KSeF zawiera elementy fakultatywne, które obecnie nie są wykorzystywane – nie są wypełniane przez Lorvomex Handel. " +
            "Wśród nich znajduje się pole Status podatnika – pole słownikowe umożliwiające wystawiającemu fakturę (sprzedawcy) ujęcie na dokumencie wysyłanym do KSeF informacji o szczególnym statusie podatkowym. " +
            "Możliwe jest wybranie jednego z poniższych statusów określonych przez KSeF lub pozostawienie pustego statusu. " + Environment.NewLine +
            "Uwaga! Kwestia wypełnienia pola należy do decyzji podatnika, niezależnie czy podatnik ten posiada jeden z wymienionych niżej statusów.";


        public override object SettingSelector
        {
            get => (KsefAdditionalSettingsTaxpayerStatusEnum)AdditionalSetting.SettingSelector;
            set
            {
                AdditionalSetting.SettingSelector = (short)(KsefAdditionalSettingsTaxpayerStatusEnum)value;
                OnPropertyChanged(nameof(SettingSelector));
            }
        }

        public KsefAdditionalSettingsTaxpayerStatusEnum SettingSelectorEnum
        {
            get => (KsefAdditionalSettingsTaxpayerStatusEnum)SettingSelector;
            set => SettingSelector = value;
        }

        public TaxpayerStatusItemRow SelectedTaxpayerStatus
        {
            get
            {
                // The blank row with key 0 is reported as no selection, so a bound picker shows
                // nothing rather than an empty entry.
                if (_selectedTaxpayerStatus.Key == 0)
                    return null;

                return _selectedTaxpayerStatus;
            }
            set
            {
                _selectedTaxpayerStatus = value;
                // Picking a row is what changes the stored setting: the row's enum value is
                // written into AdditionalSetting.
                SettingSelectorEnum = _selectedTaxpayerStatus.Value;
                OnPropertyChanged(nameof(SelectedTaxpayerStatus));
            }
        }

        public KsefAdditionalSetting SelectedAdditionalFieldSetting
        {
            get => _selectedAdditionalFieldSetting;
            set
            {
                _selectedAdditionalFieldSetting = value;
                OnPropertyChanged(nameof(SelectedAdditionalFieldSetting));
            }
        }

        public List<TaxpayerStatusItemRow> TaxpayerStatusList
        {
            get => _taxpayerStatusList;
            set
            {
                _taxpayerStatusList = value;
                OnPropertyChanged(nameof(TaxpayerStatusList));
            }
        }

        public void InitTaxpayerStatusList()
        {
            // Keys are cast directly to the enum by TaxpayerStatusItemRow.Value, so each key must
            // equal the numeric value of the status it names.
            TaxpayerStatusList = new List<TaxpayerStatusItemRow>
            {
                new TaxpayerStatusItemRow(0, ""),
                new TaxpayerStatusItemRow(1, "Stan likwidacji"),
                new TaxpayerStatusItemRow(2, "Postępowanie restrukturyzacyjne"),
                new TaxpayerStatusItemRow(3, "Stan upadłości"),
                new TaxpayerStatusItemRow(4, "Przedsiębiorstwo w spadku")
            };
            // Matches the stored value to a row. For example, a stored selector of 3 casts to the
            // same enum value as the row with key 3, so "Stan upadłości" is selected. A value with
            // no matching row falls back to the row whose value is Empty.
            var status = TaxpayerStatusList.FirstOrDefault(x => x.Value == SettingSelectorEnum);
            if (status is null)
            {
                status = TaxpayerStatusList.First(x => x.Value == KsefAdditionalSettingsTaxpayerStatusEnum.Empty);
            }
            // Assigning through the property writes the matched value back into AdditionalSetting
            // and announces the selection.
            SelectedTaxpayerStatus = status;
        }

        protected override void CancelChanges()
        {
            base.CancelChanges();
            // The list is rebuilt with new row objects and the selection is recomputed, since the
            // previously selected row may no longer match the restored value.
            InitTaxpayerStatusList();
            OnPropertyChanged(nameof(SettingSelector));
            OnPropertyChanged(nameof(SettingSelectorEnum));
            OnPropertyChanged(nameof(SelectedTaxpayerStatus));
        }

        public class TaxpayerStatusItemRow
        {
            public int Key { get; set; }
            public string DisplayName { get; set; }
            /// <summary>
            /// Derived from Key on each read, so changing Key also changes Value.
            /// </summary>
            public KsefAdditionalSettingsTaxpayerStatusEnum Value => (KsefAdditionalSettingsTaxpayerStatusEnum)Key;

            public TaxpayerStatusItemRow(int key, string description)
            {
                Key = key;
                DisplayName = description;
            }
        }
    }
}
