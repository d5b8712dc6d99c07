/*
 * Settings panel with two flags that decide which kinds of invoices, by supplier type, appear in
 * the KSeF cloud document list. It replaces the base loading and saving. The record's two numeric
 * user values are mapped to IsCost and IsTrading and written back as 1 or 0. It has no selector.
 */
using System;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Common.Wpf.ViewModel;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Application.AdapterClasses;

namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
    public class KsefAdditionalSettingsDocumentSupplierTypeViewModel : KsefAdditionalSettingsBaseViewModel
    {
        public KsefAdditionalSettingsDocumentSupplierTypeViewModel(IKsefAdditionalSettingsRepository ksefAdditionalSettingsRepository,
            IAdditionalFieldsRepository additionalFieldsRepository,
            IShowMessage showMessage
        ) : base(ksefAdditionalSettingsRepository, additionalFieldsRepository, showMessage)
        { }

        public override string MainDescription => "Widoczność faktur na liście";
        public override string AdditionalDescription => "Ustawienia definiują jakie faktury (od jakiego rodzaju kontrahentów) będą widoczne na liście w oknie Dokumentów chmurowych (KSeF)";

        /// <summary>
        /// This setting has no selector: reads return null and writes are ignored.
        /// </summary>
        public override object SettingSelector
        {
            get => null;
            set { }
        }

        protected override KsefAdditionalSettingsEnum SettingType => KsefAdditionalSettingsEnum.KSEF_DOCUMENT_SUPPLIER_TYPE;
        protected override Guid AdditionalFieldsClasificationGuid => Guid.Empty;
        protected override Guid AdditionalFieldsClasificationGuid2 => Guid.Empty;        

        private bool _isTrading;
        public bool IsTrading
        {
            get => _isTrading;
            set
            {
                _isTrading = value;
                OnPropertyChanged();
            }
        }

        private bool _isCost;
        public bool IsCost
        {
            get => _isCost;
            set
            {
                _isCost = value;
                OnPropertyChanged();
            }
        }

        protected override void LoadData()
        {
            AdditionalSetting = _ksefAdditionalSettingsRepository.GetBySettingType(SettingType);

            // Only an exact 1 counts as set; 0, null or any other value gives false. The backing
            // fields are assigned directly and the notifications are raised afterwards.
            _isCost = AdditionalSetting.SettingUserValue == 1;
            _isTrading = AdditionalSetting.SettingUserValue2 == 1;

            OnPropertyChanged(nameof(IsCost));
            OnPropertyChanged(nameof(IsTrading));
        }

        protected override void SaveChanges()
        {
            // The flags are written back as 1 or 0, so a stored null becomes 0 after the first
            // save. This override runs no CanSaveChanges check.
            AdditionalSetting.SettingUserValue = IsCost ? 1 : 0;
            AdditionalSetting.SettingUserValue2 = IsTrading ? 1 : 0;
            _ksefAdditionalSettingsRepository.Update(AdditionalSetting);

            IsReadOnly = true;
        }
    }
}
